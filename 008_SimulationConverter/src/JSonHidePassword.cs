/*
 * Masks password values inside parsed JSON. Any object property whose name contains "password",
 * ignoring case, gets its value replaced with a fixed mask, and other values are searched
 * recursively through nested objects and arrays. A changed flag is passed through the recursion,
 * so the public entry returns true if any property anywhere was masked, and only then serializes
 * the modified token.
 */
using Newtonsoft.Json.Linq;

namespace SimulationConverter
{
    public static class JSONHidePassword
    {
        public const string _password = "************";
        public const string _key = "password";

        public static bool IsJSON(string data)
        {
            if (string.IsNullOrEmpty(data))
                return false;
            // Only the first and last characters are checked. Leading whitespace makes this false,
            // and a string like "{not json}" passes here but later fails to parse.
            return (data.StartsWith("{") && data.EndsWith("}")) || (data.StartsWith("[") && data.EndsWith("]"));
        }

        public static bool ContainsPassword(string name)
        {
            // A null name makes the comparison null, which counts as false. "UserPassword" and
            // "PASSWORD_HASH" both match.
            return name?.IndexOf(_key, System.StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        public static bool HidePasswordInJSON(JToken jToken, out string updatedJson)
        {
            updatedJson = string.Empty;
            bool result = HidePasswordInJSON(jToken, false);
            if (result == true)
            {
                // Formatting.None writes compact JSON, so the original spacing is lost.
                updatedJson = jToken.ToString(Newtonsoft.Json.Formatting.None);
            }
            return result;
        }

        private static bool HidePasswordInJSON(JToken jToken, bool isChangedBefore)
        {
            bool result = isChangedBefore;

            if (jToken is JObject)
            {
                JObject jObject = jToken as JObject;
                result = HidePasswordInJSON(jObject, result);
            }
            else if (jToken is JArray)
            {
                var jArray = jToken as JArray;
                foreach (var token in jArray)
                {
                    result = HidePasswordInJSON(token, result);
                }
            }

            // Primitive values fall through both branches and return the incoming flag unchanged.
            return result;
        }

        private static bool HidePasswordInJSON(JObject jObject, bool isChangedBefore)
        {
            bool result = isChangedBefore;

            if (jObject != null)
            {
                    foreach (var key in jObject)
                    {
                        if (ContainsPassword(key.Key))
                        {
                            // The whole value is replaced, even an object or array, so nothing
                            // beneath a masked property is searched.
                            jObject[key.Key] = _password;
                            if (isChangedBefore == false)
                                result = true;
                        }
                        else
                        {
                            result = HidePasswordInJSON(key.Value, result);
                        }
                    }
            }

            return result;
        }
    }
}
