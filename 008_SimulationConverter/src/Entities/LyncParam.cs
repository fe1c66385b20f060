/*
 * Holds one function name and five string-to-string maps, marked for both BinaryFormatter and
 * DataContractSerializer. The constructor gives every member an empty value, so a newly built
 * instance has no null members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SimulationConverter.Entities
{
    [System.Serializable]
    [DataContract]
    public class LyncParam
    {
        [DataMember]
        public string Function { get; set; }
        [DataMember]
        public Dictionary<string, string> AttributeMaping { get; set; }
        [DataMember]
        public Dictionary<string, string> ExtensibleAttributeMap { get; set; }
        [DataMember]
        public Dictionary<string, string> GroupsMap { get; set; }
        [DataMember]
        public Dictionary<string, string> PermissionsMap { get; set; }
        [DataMember]
        public Dictionary<string, string> ManagersMap { get; set; }

        /// <summary>
        /// Neither deserializer runs this constructor, so members absent from the stored data stay
        /// null after loading. These maps use the default, case-sensitive comparer.
        /// </summary>
        public LyncParam()
        {
            Function = string.Empty;
            AttributeMaping = new Dictionary<string, string>();
            ExtensibleAttributeMap = new Dictionary<string, string>();
            GroupsMap = new Dictionary<string, string>();
            PermissionsMap = new Dictionary<string, string>();
            ManagersMap = new Dictionary<string, string>();
        }
    }
}
