/*
 * Holds a function name, a string map, a map to string arrays and a map of nested string maps, and
 * can be stored as binary or as a data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SimulationConverter.Entities
{
    [System.Serializable]
    [DataContract]
    public class PsParam
    {
        [DataMember]
        public string Function { get; set; }
        [DataMember]
        public Dictionary<string, string> AttributeMaping { get; set; }
        [DataMember]
        public Dictionary<string, string[]> ExtensibleAttributeMap { get; set; }
        [DataMember]
        public Dictionary<string, Dictionary<string, string>> DictionaryMap { get; set; }

        public PsParam()
        {
            // The top-level maps ignore case, so "Name" and "NAME" are one key. Nested maps added
            // to DictionaryMap keep whatever comparer they were built with.
            AttributeMaping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ExtensibleAttributeMap = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            DictionaryMap = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Function = string.Empty;
        }
    }
}
