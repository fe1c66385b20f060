/*
 * Adds an effective date to the base request for suspend or resume operations.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Namespace = "", Name = "SuspendResumeRequest")] 
    public class SuspendResumeRequest : RequestType<ExtensibleObject>
    {
        /// <summary>
        /// DateTime is a value type, so an absent date reads as DateTime.MinValue rather than null.
        /// </summary>
        protected DateTime effectiveDate;
        
        [DataMember(Name = "effectiveDate", Order = 0)]
        [XmlElement(ElementName="effectiveDate", Namespace="")]
        public DateTime EffectiveDate
        {
            get { return effectiveDate; }
            set { effectiveDate = value; }
        }
    }
}
