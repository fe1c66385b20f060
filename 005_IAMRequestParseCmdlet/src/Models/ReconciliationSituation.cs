/*
 * Describes one reconciliation situation: its id, a config id, the situation, the response to it
 * and a script. Each is a data-contract string member in a fixed order.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Namespace = "", Name = "ReconciliationSituation")] 
    public class ReconciliationSituation
    {
        private string reconSituationId;
        private string reconConfigId;
        private string situation;
        private string situationResp;
        private string script;

        [DataMember(Name = "reconSituationId", Order = 0)]
        public string ReconSituationId
        {
            get { return reconSituationId; }
            set { reconSituationId = value; }
        }

        /// <summary>
        /// Uses the same member name as ReconciliationConfig.ReconConfigId, so both serialize under
        /// the element reconConfigId, and nothing in this class checks that the two values match.
        /// </summary>
        [DataMember(Name = "reconConfigId", Order = 1)]
        public string ReconConfigId
        {
            get { return reconConfigId; }
            set { reconConfigId = value; }
        }

        [DataMember(Name = "situation", Order = 2)]
        public string Situation
        {
            get { return situation; }
            set { situation = value; }
        }

        [DataMember(Name = "situationResp", Order = 3)]
        public string SituationResp
        {
            get { return situationResp; }
            set { situationResp = value; }
        }

        /// <summary>
        /// All members are strings with no default, so any absent element deserializes as null.
        /// </summary>
        [DataMember(Name = "script", Order = 4)]
        public string Script
        {
            get { return script; }
            set { script = value; }
        }
    }
}
