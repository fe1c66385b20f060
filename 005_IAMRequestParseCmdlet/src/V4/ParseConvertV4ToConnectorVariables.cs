/*
 * Implements the ConvertTo-ConnectorVariablesV4 cmdlet, which turns a V4 provisioning request JSON
 * into ADConnectorParams for a connector script. Only the first entry of the request's attributes
 * list is read. Its metadata and identity fill a case-insensitive parameters map. Attributes named
 * Group, Permissions, Managers or Members become maps from value to operation name. Every other
 * attribute becomes a pair of a comma-joined value list and an operation code.
 * AddValueInDictionary keeps the first entry for any repeated key. WriteDataObject is the single
 * output point.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Text;
using System.Linq;
using IAMCommonLibrary;
using Newtonsoft.Json.Converters;
using IAMRequestParseCmdlet.Entities;

namespace IAMRequestParseCmdlet.V4
{

    [Cmdlet(VerbsData.ConvertTo, "ConnectorVariablesV4")]
    public class ParseConvertV4ToConnectorVariables : PSCmdlet
    {
        [Parameter(HelpMessage = "Json data", Mandatory = true)]
        public string Json { get; set; }
        /// <summary>
        /// Attribute names are compared ignoring case; matching attributes go to their own maps
        /// instead of extendedAttributeMap.
        /// </summary>
        private const string groupsAttributeName = "Group";
        private const string permissionsAttributeName = "Permissions";
        private const string managersAttributeName = "Managers";
        private const string membersAttributeName = "Members";

        protected override void ProcessRecord()
        {
            // The request must contain at least one entry in attributes, with metaData and
            // metaData.attributes set, or the indexing and loops below throw.
            ProvisioningConnectorRequest provisioning = JsonConvert.DeserializeObject<ProvisioningConnectorRequest>(Json);

            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string[]> extendedAttributeMap = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, Dictionary<string, string>> extendedMap = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);


            string groupMemberKeyCSV = string.Empty;

            // These keys go into an empty map first, so Add cannot collide. A metadata attribute
            // with the same name, such as hostUrl, is later skipped by AddValueInDictionary.
            parameters.Add("requestID", provisioning.attributes[0].metaData.requestID);
            parameters.Add("hostUrl", provisioning.attributes[0].metaData.url);
            parameters.Add("hostLoginId", provisioning.attributes[0].metaData.login);
            parameters.Add("hostLoginPassword", provisioning.attributes[0].metaData.password);
            parameters.Add("userIdentity", provisioning.attributes[0].identityValue);
            // The optional keys exist only when non-empty, so consumers must not assume they are
            // present.
            if (!String.IsNullOrEmpty(provisioning.attributes[0].originalIdentityValue)) {
                parameters.Add("originalIdentityValue", provisioning.attributes[0].originalIdentityValue);
            }

            if (!String.IsNullOrEmpty(provisioning.attributes[0].userPassword))
            {
                parameters.Add("userPassword", provisioning.attributes[0].userPassword);
            }

            foreach (StringConnectorAttribute attr in provisioning.attributes[0].metaData.attributes)
            {
                // Only the first value of each metadata attribute is taken, and attributes with a
                // null or empty value list add nothing.
                if (attr.values != null && attr.values.Count > 0) AddValueInDictionary(parameters, attr.name, attr.values[0].value, "attributeMap");
            }

            Dictionary<string, string> groupsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> permissionsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> managersMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> membersOfMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            if (provisioning.attributes[0].attributes != null) {

                foreach (StringConnectorAttribute attr in provisioning.attributes[0].attributes)
                {
                    // Attributes with null values are skipped here but still appear in returnData,
                    // which lists every attribute name.
                    if (attr.values == null) continue;

                    if (String.Equals(attr.name, groupsAttributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (StringOperationalConnectorValue value in attr.values)
                        {
                            string valueName = value.value;
                            // A missing operation counts as NO_CHANGE. For example, value "Admins"
                            // with operation ADD is stored as groupsMap["Admins"] = "add".
                            string valueOperation = (value.operation ?? AttributeOperationEnum.NO_CHANGE).ConvertOperationEnum().ToString();

                            AddValueInDictionary(groupsMap, valueName, valueOperation, "groupsMap");
                        }
                    }

                    if (String.Equals(attr.name, permissionsAttributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (StringOperationalConnectorValue value in attr.values)
                        {
                            string valueName = value.value;
                            string valueOperation = (value.operation ?? AttributeOperationEnum.NO_CHANGE).ConvertOperationEnum().ToString();

                            AddValueInDictionary(permissionsMap, valueName, valueOperation, "permissionsMap");
                        }

                        // Unlike the Group branch above, this one continues. Group attributes
                        // instead stop at the later Group check.
                        continue;
                    }
                    if (String.Equals(attr.name, managersAttributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (StringOperationalConnectorValue value in attr.values)
                        {
                            string valueName = value.value;
                            string valueOperation = (value.operation ?? AttributeOperationEnum.NO_CHANGE).ConvertOperationEnum().ToString();

                            AddValueInDictionary(managersMap, valueName, valueOperation, "managersMap");
                        }

                        continue;
                    }

                    if (String.Equals(attr.name, membersAttributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (StringOperationalConnectorValue value in attr.values)
                        {
                            string valueName = value.value;
                            string valueOperation = (value.operation ?? AttributeOperationEnum.NO_CHANGE).ConvertOperationEnum().ToString();

                            AddValueInDictionary(membersOfMap, valueName, valueOperation, "membersMap");
                        }

                        continue;
                    }
                    // Group attributes arrive here because their branch has no continue, and this
                    // keeps them out of the CSV path.
                    if (String.Equals(attr.name, groupsAttributeName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // Worked example: values "a" with no operation and "b" with DELETE build "a,
                    // b, ". Trimming at the last comma leaves "a, b", and the operation is DELETE,
                    // the last non-null one seen.
                    string forCSV = string.Empty;
                    AttributeOperationEnum operation = AttributeOperationEnum.NO_CHANGE;
                    foreach (StringOperationalConnectorValue value in attr.values)
                    {
                        forCSV += value.value;
                        forCSV += ", ";

                        //Так как операция почему-то указана в значении
                        if(value.operation != null)
                        {
                            operation = value.operation.Value;
                        }
                    }
                    int index = forCSV.LastIndexOf(',');
                    // With an empty value list, no comma is found and forCSV stays empty.
                    if (index >= 0) forCSV = forCSV.Substring(0, index);


                    string attributeName = attr.name;
                    // The second element is the numeric value of the converted operation, not its
                    // name as in the group-style maps.
                    string[] valueCsv = { forCSV, ((int)operation.ConvertOperationEnum()).ToString() };


                    // An AccountPassword attribute is also copied to parameters as "password",
                    // unless that key already exists. It still goes into extendedAttributeMap as
                    // well.
                    if (String.Equals(attr.name, "AccountPassword", StringComparison.OrdinalIgnoreCase))
                    {
                        AddValueInDictionary(parameters, "password", forCSV, "attributeMap");
                    }               

                    AddValueInDictionary(extendedAttributeMap, attributeName, valueCsv, "extensibleAttributeMap");
                }
            }

            // Names every attribute, including Group, Permissions, Managers, Members and ones
            // skipped for null values.
            string returnData = GetReturnData(provisioning.attributes[0]);

            // Add throws if a metadata attribute already used one of these four keys in any letter
            // case.
            parameters.Add("principalFieldName", provisioning.attributes[0].identityName);
            // The object type must be present, since .Value on a null type throws.
            parameters.Add("extensibleObjectType", provisioning.attributes[0].type.Value.ConvertToExtensibleObjectType().ToString());
            parameters.Add("identityName", provisioning.attributes[0].identityName);
            parameters.Add("returnData", returnData);

            // All four maps are always included, empty when the request had no such attribute.
            extendedMap.Add("groupsMap", groupsMap);
            extendedMap.Add("permissionsMap", permissionsMap);
            extendedMap.Add("managersMap", managersMap);
            extendedMap.Add("membersMap", membersOfMap);

            ADConnectorParams data = new ADConnectorParams(groupMemberKeyCSV, parameters, extendedAttributeMap, extendedMap);
            WriteDataObject(data);
        }

        /// <summary>
        /// Unlike Dictionary.Add, a repeated key is ignored and the first value kept. A null key
        /// still throws from ContainsKey.
        /// </summary>
        private void AddValueInDictionary<TKey,TValue>(Dictionary<TKey,TValue> dictionary, TKey key,
                                                                                           TValue value,
                                                                                           string dictionaryName)
        {
            bool keyInDictionary = dictionary.ContainsKey(key);

            if (keyInDictionary)
            {
                return;
            }

            dictionary.Add(key, value);
        }

        /// <summary>
        /// Joins attribute names with commas, without spaces or a trailing comma, for example
        /// "mail,cn". A null attribute list gives an empty string.
        /// </summary>
        private string GetReturnData(UserConnectorObject provisioning)
        {
            if (provisioning.attributes == null) {
                return String.Empty;
            }

            StringBuilder returnData = new StringBuilder();

            for (int i = 0; i < provisioning.attributes.Count; i++)
            {
                returnData.Append(provisioning.attributes[i].name);

                if (i < provisioning.attributes.Count - 1)
                {
                    returnData.Append(',');
                }
            }

            return returnData.ToString();
        }

        /// <summary>
        /// Every result passes through here, so a subclass can override it to capture the output
        /// instead of writing it.
        /// </summary>
        protected virtual void WriteDataObject(ADConnectorParams data)
        {
            WriteObject(data);
        }
    }
}
