/*
 * Holds a reconciliation setup for one resource: its id, resource, frequency, status and a list of
 * ReconciliationSituation entries, serialized through data-contract members only.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Namespace = "", Name = "ReconciliationConfig")]         
    public class ReconciliationConfig
    {
        /// <summary>
        /// These public fields carry no DataMember, so data-contract serialization writes each
        /// value once, through its property.
        /// </summary>
        public string reconConfigId;
        public string resourceId;
        public string frequency;
        public string status;
        /// <summary>
        /// Never initialized here, so SituationSet stays null until it is set or deserialized, and
        /// callers must check it before iterating.
        /// </summary>
        List<ReconciliationSituation> situationSet;
                                               
        [DataMember(Name = "reconConfigId", Order = 0)]
        public string ReconConfigId
        {
            get { return reconConfigId; }
            set { reconConfigId = value; }
        }

        [DataMember(Name = "resourceId", Order = 1)]
        public string ResourceId
        {
            get { return resourceId; }
            set { resourceId = value; }
        }

        [DataMember(Name = "frequency", Order = 2)]
        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        [DataMember(Name = "status", Order = 3)]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// A null list is written as a nil element and an empty list as an empty element, so the
        /// two stay distinct after a round trip.
        /// </summary>
        [DataMember(Name = "situationSet", Order = 4)]
        public List<ReconciliationSituation> SituationSet
        {
            get { return situationSet; }
            set { situationSet = value; }
        }
    }
}
