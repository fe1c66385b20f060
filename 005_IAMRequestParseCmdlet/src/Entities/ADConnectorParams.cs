/*
 * Bundles an operation name with three attribute mappings for the Active Directory connector. The
 * constructor stores each argument by reference, without copying or null checks.
 */
using System;
using System.Collections.Generic;

namespace IAMRequestParseCmdlet.Entities
{
    /// <summary>
    /// Represents all the parameters for the ActiveDirectoryConnector for a request.
    /// </summary>
    public class ADConnectorParams
    {
        /// <summary>
        /// Later changes to the dictionaries passed in show through this object, because only their
        /// references are kept.
        /// </summary>
        public ADConnectorParams(String function, 
            Dictionary<String, String> attributeMap, 
            Dictionary<String, String[]> extensibleAttributeMap, 
            Dictionary<String, Dictionary<String, String>> dictionaryMap)
        {
            this.Function = function;
            this.AttributeMap = attributeMap;
            this.ExtensibleAttributeMap = extensibleAttributeMap;
            this.DictionaryMap = dictionaryMap;
        }

        /// <summary>
        /// The operation.
        /// </summary>
        public String Function { get; private set; }

        /// <summary>
        /// Dictionary for attribute mappings.
        /// </summary>
        public Dictionary<String, String> AttributeMap { get; private set; }
        
        /// <summary>
        /// Mappings for the particular objecttype and connector.
        /// </summary>
        public Dictionary<String, String[]> ExtensibleAttributeMap { get; private set; }

        /// <summary>
        /// Unlike the other members, this setter is public, so DictionaryMap can be replaced after
        /// construction. Its values are string maps nested under an outer key.
        /// </summary>
        public Dictionary<String, Dictionary<String, String>> DictionaryMap { get; set; }
    }
}
