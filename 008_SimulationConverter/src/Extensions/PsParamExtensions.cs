/*
 * Copies a PsParam into a new one whose top-level and nested dictionaries compare keys with
 * OrdinalIgnoreCase, and keeps null maps as null.
 */
using System.Collections.Generic;
using System.Linq;
using SimulationConverter.Entities;

namespace SimulationConverter.Extensions
{
    public static class PsParamExtensions
    {
        public static PsParam ConvertToCaseInsensetiveDictionaries(this PsParam psParam)
        {
            // Keys that differ only in case, such as "Key" and "key", collide under the new
            // comparer and make the copy throw ArgumentException. The string arrays in
            // ExtensibleAttributeMap are shared with the source, not copied.
            PsParam newPsParam = new PsParam
            {
                AttributeMaping = psParam.AttributeMaping != null ? new Dictionary<string, string>(psParam.AttributeMaping, System.StringComparer.OrdinalIgnoreCase) : null,
                DictionaryMap = psParam.DictionaryMap != null ? psParam.DictionaryMap.ToDictionary(item => item.Key, item => item.Value != null ? new Dictionary<string, string>(item.Value, System.StringComparer.OrdinalIgnoreCase) : null, System.StringComparer.OrdinalIgnoreCase) : null,
                ExtensibleAttributeMap = psParam.ExtensibleAttributeMap != null ? new Dictionary<string, string[]>(psParam.ExtensibleAttributeMap, System.StringComparer.OrdinalIgnoreCase) : null,
                Function = psParam.Function
            };
            return newPsParam;
        }
    }
}
