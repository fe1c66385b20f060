/*
 * Turns a JSON request string into an ADConnectorParams object. Each public method deserializes
 * the text with JavaScriptSerializer into a typed request. It then fills a string dictionary with
 * the eight connection fields from CreateAttributeMapDictionary, adds its own keys, and returns
 * through CreateADConnectorParams with a fixed function name. Add, Modify, suspend and resume also
 * walk the request's ExtensibleObject attributes: entries named Group, Permissions, Managers,
 * Computer and Members go into six nested string maps, and the rest go into a map from name to
 * value and operation. Delete copies attribute values straight into the main dictionary, and
 * lookup passes on only attribute names. The class keeps no state beyond its constants, and every
 * dictionary is built fresh on each call, so the methods can be called in any order.
 */
using IAMRequestParseCmdlet.Entities;
using IAMRequestParseCmdlet.Models;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace IAMRequestParseCmdlet
{
    /// <summary>
    /// A static class with no fields besides the constants below. Each public method reads only its
    /// JSON argument and returns a new ADConnectorParams.
    /// </summary>
    public static class Converter
    {
        #region CONSTANTS

        /// <summary>
        /// Attribute names are compared with these using OrdinalIgnoreCase, so group, GROUP and
        /// Group all pick the same branch. A different spelling such as Groups falls through to the
        /// generic multivalued, byteArray or value handling.
        /// </summary>
        private const string groups = "Group";
        private const string permissions = "Permissions";
        private const string managers = "Managers";
        /// <summary>
        /// Computer is the only container name whose entries are split further, by whether an entry
        /// is named memberOf.
        /// </summary>
        private const string computer = "Computer";
        /// <summary>
        /// Members is matched like the other container names. It is also the last named branch
        /// checked before the generic ones.
        /// </summary>
        private const string members = "Members";

        #endregion CONSTANTS

        #region CRUD Operations

        /// <summary>
        /// Builds the parameters for an add request. The request's own fields go into attributeMap.
        /// Entries of the five container attributes go into six maps, keyed by group, permission,
        /// account, attribute name or member. Every other attribute with a usable value goes into
        /// extensibleAttributeMap as a two-element array of value text and operation text.
        /// </summary>
        public static ADConnectorParams Add(string json)
        {
            var serializer = new JavaScriptSerializer();
            // Malformed JSON makes Deserialize throw before any dictionary is built.
            var crudRequest = serializer.Deserialize<CrudRequest<ExtensibleObject>>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(crudRequest);
            // These four keys come after the eight base keys. Dictionary.Add throws on a repeated
            // key, so none of these names may also be set in CreateAttributeMapDictionary.
            attributeMap.Add("scriptHandler", crudRequest.ScriptHandler);
            attributeMap.Add("userIdentity", crudRequest.ObjectIdentity);
            attributeMap.Add("containerID", crudRequest.ContainerID);
            attributeMap.Add("operation", crudRequest.Operation);
            // All seven maps start empty. The six nested ones are bundled even if no attribute
            // fills them, so an add result always carries all six.
            var extensibleAttributeMap = new Dictionary<string, string[]>();
            var groupsMap = new Dictionary<string, string>();
            var permissionsMap = new Dictionary<string, string>();
            var managersMap = new Dictionary<string, string>();
            var computerAttributeMap = new Dictionary<string, string>();
            var computerGroupMap = new Dictionary<string, string>();
            var membersMap = new Dictionary<string, string>();
            // Passed to ADConnectorParams as the operation name. The other methods pass modify,
            // delete, lookup, search, setPassword, resetPassword, validatePassword, suspend or
            // resume.
            string function = "add";
            // parse
            if (crudRequest.ExtensibleObject != null && crudRequest.ExtensibleObject.Attributes != null)
            {
                // The if/else chain is ordered: the five container names first, then Multivalued,
                // then a byteArray DataType, then a non-null Value. A multivalued byteArray
                // attribute is therefore joined from ValueList, and its ValueAsByteArray is never
                // read. A single-valued attribute with a null Value and another DataType matches
                // nothing and is dropped.
                foreach (var attribute in crudRequest.ExtensibleObject.Attributes)
                {
                    if (string.Equals(attribute.Name, groups, StringComparison.OrdinalIgnoreCase))
                    {
                        // A Group attribute with no container or no list is skipped instead of
                        // being dereferenced. The other four container branches have the same
                        // guard.
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // Keyed by the entry's Value, so the first entry for a group wins.
                                // Later duplicates are ignored even if their OperationEnum
                                // differs. A null Value makes ContainsKey throw
                                // ArgumentNullException.
                                if (!groupsMap.ContainsKey(ischParameter.Value))
                                    groupsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // group / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, permissions, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // Same first-wins rule as groups: the permission Value is the key
                                // and the OperationEnum name is the action.
                                if (!permissionsMap.ContainsKey(ischParameter.Value))
                                    permissionsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // permission / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, managers, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // Managers follow the same pattern: an account Value maps to its
                                // OperationEnum text, and only its first occurrence is kept.
                                if (!managersMap.ContainsKey(ischParameter.Value))
                                    managersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, computer, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // The name test is case-insensitive, so memberof also qualifies.
                                // Each of its Properties names a group, while any other entry is a
                                // plain attribute of the computer.
                                if (string.Equals(ischParameter.Name, "memberOf", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (ischParameter.Properties != null)
                                    {
                                        foreach (BaseProperty property in ischParameter.Properties)
                                        {
                                            if (!computerGroupMap.ContainsKey(property.Value))
                                                computerGroupMap.Add(property.Value, "add"); // group / action
                                        }
                                    }
                                }
                                else
                                {
                                    // Other Computer entries map Name to Value, and a second entry
                                    // with the same Name is ignored. A null Value is stored as
                                    // null, since only keys must be non-null.
                                    if (!computerAttributeMap.ContainsKey(ischParameter.Name))
                                        computerAttributeMap.Add(ischParameter.Name, ischParameter.Value); // attribute / value
                                }
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, members, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // Members use the groups pattern: the member account Value is the
                                // key and its OperationEnum text is the action.
                                if (!membersMap.ContainsKey(ischParameter.Value))
                                    membersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (attribute.Multivalued)
                    {
                        // Joins ValueList with a comma and a space, with no separator after the
                        // last item. For [a, b, c] the text grows to "a, ", then "a, b, ", then
                        // "a, b, c". An empty list gives an empty string. ValueList must be
                        // non-null whenever Multivalued is set, because Count is read at once.
                        string values = "";
                        for (int i = 0; i < attribute.ValueList.Count; i++)
                        {
                            if (i != attribute.ValueList.Count - 1)
                                values += attribute.ValueList[i] + ", ";
                            else
                                values += attribute.ValueList[i];
                        }
                        // Index 0 holds the value text and index 1 the Operation name. If two
                        // attributes share a Name, the first one kept wins, whichever branch
                        // produced it.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { values, attribute.Operation.ToString() });
                    }
                    else if (string.Equals(attribute.DataType, "byteArray", StringComparison.OrdinalIgnoreCase))
                    {
                        // A byteArray attribute is stored as the ValueAsByteArray string, not
                        // Value. The DataType test ignores case.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.ValueAsByteArray, attribute.Operation.ToString() });
                    }
                    else if (attribute.Value != null)
                    {
                        // This branch needs a non-null Value, so a single-valued attribute sent
                        // with null adds no entry at all.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.Value, attribute.Operation.ToString() });
                    }
                }

                // These two keys are added only inside the attribute block. For a request with no
                // ExtensibleObject, or with one whose Attributes list is null, the keys are
                // missing rather than null.
                attributeMap.Add("principalFieldName", crudRequest.ExtensibleObject?.PrincipalFieldName);
                attributeMap.Add("extensibleObjectType", crudRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            }

            // The six maps travel into ADConnectorParams under these fixed string names. Those
            // strings are the only labels that tell the maps apart.
            var dictionaryMap = new Dictionary<string, Dictionary<string, string>>();
            dictionaryMap.Add("groupsMap", groupsMap);
            dictionaryMap.Add("permissionsMap", permissionsMap);
            dictionaryMap.Add("managersMap", managersMap);
            dictionaryMap.Add("computerAttributeMap", computerAttributeMap);
            dictionaryMap.Add("computerGroupMap", computerGroupMap);
            dictionaryMap.Add("membersMap", membersMap);

            // Both extensibleAttributeMap and dictionaryMap are non-null in an add result, even
            // when empty.
            return CreateADConnectorParams(function, attributeMap, extensibleAttributeMap, dictionaryMap);
        }

        /// <summary>
        /// Builds modify parameters with the same parsing as Add, and the resulting key set is the
        /// same. Only the function name modify differs, so a change to attribute routing in one of
        /// Add, Modify, suspend or resume needs the same change in the other three.
        /// </summary>
        public static ADConnectorParams Modify(string json)
        {
            var serializer = new JavaScriptSerializer();
            // Uses the same CrudRequest type as Add and Delete, so the same JSON shape is
            // expected.
            var crudRequest = serializer.Deserialize<CrudRequest<ExtensibleObject>>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(crudRequest);
            attributeMap.Add("scriptHandler", crudRequest.ScriptHandler);
            attributeMap.Add("userIdentity", crudRequest.ObjectIdentity);
            attributeMap.Add("containerID", crudRequest.ContainerID);
            attributeMap.Add("operation", crudRequest.Operation);
            // Fresh maps for each call, so two modify requests never share entries.
            var extensibleAttributeMap = new Dictionary<string, string[]>();
            var groupsMap = new Dictionary<string, string>();
            var permissionsMap = new Dictionary<string, string>();
            var managersMap = new Dictionary<string, string>();
            var computerAttributeMap = new Dictionary<string, string>();
            var computerGroupMap = new Dictionary<string, string>();
            var membersMap = new Dictionary<string, string>();
            string function = "modify";
            // parse
            if (crudRequest.ExtensibleObject != null && crudRequest.ExtensibleObject.Attributes != null)
            {
                // Routing order matches Add: container names first, then Multivalued, byteArray
                // and plain Value.
                foreach (var attribute in crudRequest.ExtensibleObject.Attributes)
                {
                    if (string.Equals(attribute.Name, groups, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // For groups, the first-wins key check keeps only the first
                                // OperationEnum sent for a given group name in one request.
                                if (!groupsMap.ContainsKey(ischParameter.Value))
                                    groupsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // group / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, permissions, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!permissionsMap.ContainsKey(ischParameter.Value))
                                    permissionsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // permission / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, managers, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!managersMap.ContainsKey(ischParameter.Value))
                                    managersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, computer, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                // Computer memberOf groups are tagged add here too, even though
                                // this is a modify request.
                                if (string.Equals(ischParameter.Name, "memberOf", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (ischParameter.Properties != null)
                                    {
                                        foreach (BaseProperty property in ischParameter.Properties)
                                        {
                                            if (!computerGroupMap.ContainsKey(property.Value))
                                                computerGroupMap.Add(property.Value, "add"); // group / action
                                        }
                                    }
                                }
                                else
                                {
                                    if (!computerAttributeMap.ContainsKey(ischParameter.Name))
                                        computerAttributeMap.Add(ischParameter.Name, ischParameter.Value); // attribute / value
                                }
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, members, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!membersMap.ContainsKey(ischParameter.Value))
                                    membersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (attribute.Multivalued)
                    {
                        // Starts from string.Empty, which equals the empty literal used in Add. A
                        // one-item list yields just that item with no separator.
                        string values = string.Empty;
                        for (int i = 0; i < attribute.ValueList.Count; i++)
                        {
                            if (i != attribute.ValueList.Count - 1)
                                values += attribute.ValueList[i] + ", ";
                            else
                                values += attribute.ValueList[i];
                        }
                        // The stored pair is value text then Operation text, the same layout Add
                        // produces.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { values, attribute.Operation.ToString() });
                    }
                    else if (string.Equals(attribute.DataType, "byteArray", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.ValueAsByteArray, attribute.Operation.ToString() });
                    }
                    else if (attribute.Value != null)
                    {
                        // A null Value is again skipped, so a modify cannot clear an attribute
                        // through this path.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.Value, attribute.Operation.ToString() });
                    }
                }

                // As in Add, principalFieldName and extensibleObjectType exist only when the
                // attribute block ran.
                attributeMap.Add("principalFieldName", crudRequest.ExtensibleObject?.PrincipalFieldName);
                attributeMap.Add("extensibleObjectType", crudRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            }

            var dictionaryMap = new Dictionary<string, Dictionary<string, string>>();
            dictionaryMap.Add("groupsMap", groupsMap);
            dictionaryMap.Add("permissionsMap", permissionsMap);
            dictionaryMap.Add("managersMap", managersMap);
            dictionaryMap.Add("computerAttributeMap", computerAttributeMap);
            dictionaryMap.Add("computerGroupMap", computerGroupMap);
            dictionaryMap.Add("membersMap", membersMap);

            // Hands on all six nested maps and the extensible map, possibly empty.
            return CreateADConnectorParams(function, attributeMap, extensibleAttributeMap, dictionaryMap);
        }

        /// <summary>
        /// Builds delete parameters without nested maps. Identifying values from the attributes are
        /// copied straight into attributeMap, and null is passed for both extensibleAttributeMap
        /// and dictionaryMap.
        /// </summary>
        public static ADConnectorParams Delete(string json)
        {
            var serializer = new JavaScriptSerializer();
            var crudRequest = serializer.Deserialize<CrudRequest<ExtensibleObject>>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(crudRequest);
            attributeMap.Add("scriptHandler", crudRequest.ScriptHandler);
            attributeMap.Add("userIdentity", crudRequest.ObjectIdentity);
            attributeMap.Add("containerID", crudRequest.ContainerID);
            attributeMap.Add("operation", crudRequest.Operation);
            // Unlike Add and Modify, these two keys are always present here. With no
            // ExtensibleObject both hold null, because the ?. chain yields null before ToString
            // runs.
            attributeMap.Add("extensibleObjectType", crudRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            attributeMap.Add("principalFieldName", crudRequest.ExtensibleObject?.PrincipalFieldName);
            string function = "delete";

            // parse
            if (crudRequest.ExtensibleObject != null && crudRequest.ExtensibleObject.Attributes != null)
            {
                foreach (var attribute in crudRequest.ExtensibleObject.Attributes)
                {
                    if (string.Equals(attribute.Name, computer, StringComparison.OrdinalIgnoreCase))
                    {
                        // A Computer attribute here must have a non-null AttributeContainer and
                        // AttributeList, because the loop dereferences both.
                        foreach (BaseAttribute attr in attribute.AttributeContainer.AttributeList)
                        {
                            // Chooses the entry whose Name equals PrincipalFieldName with ordinal,
                            // case-sensitive ==, unlike the case-insensitive tests elsewhere. Its
                            // Value is stored under the outer attribute's own Name, so a Computer
                            // attribute becomes one key holding the principal field's value. Only
                            // the first match is kept.
                            if (attr.Name == crudRequest.ExtensibleObject.PrincipalFieldName)
                            {
                                if (!attributeMap.ContainsKey(attribute.Name))
                                    attributeMap.Add(attribute.Name, attr.Value);
                            }
                        }
                    }
                    else
                    {
                        // Other attributes are flattened to Name and Value, and null values are
                        // skipped.
                        if (attribute.Value == null)
                            continue;

                        // This check also protects the fixed keys. An attribute named requestID,
                        // operation or principalFieldName is ignored because that key already
                        // exists, so request fields always win over attribute values.
                        if (!attributeMap.ContainsKey(attribute.Name))
                            attributeMap.Add(attribute.Name, attribute.Value);
                    }
                }
            }

            // Both map arguments are null, so a delete result carries only attributeMap.
            return CreateADConnectorParams(function, attributeMap, null, null);
        }


        /// <summary>
        /// Builds lookup parameters from a LookupRequest. No scriptHandler, userIdentity or
        /// operation keys are added. Attribute names are passed on, but their values are not.
        /// </summary>
        public static ADConnectorParams lookup(string json)
        {
            var serializer = new JavaScriptSerializer();
            var lookupRequest = serializer.Deserialize<LookupRequest<ExtensibleObject>>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(lookupRequest);
            // searchValue and searchQuery are copied as given, and may be null if the JSON omits
            // them.
            attributeMap.Add("searchValue", lookupRequest.SearchValue);
            attributeMap.Add("searchQuery", lookupRequest.SearchQuery);
            attributeMap.Add("returnData", lookupRequest.ReturnData.ToString());
            // These three keys carry the constant texts Group, Permissions and Managers, not
            // request data. Lookup is the only method that puts them into attributeMap.
            attributeMap.Add("group", groups);
            attributeMap.Add("permission", permissions);
            attributeMap.Add("manager", managers);
            attributeMap.Add("extensibleObjectType", lookupRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            attributeMap.Add("principalFieldName", lookupRequest.ExtensibleObject?.PrincipalFieldName);

            var extensibleAttributeMap = new Dictionary<string, string[]>();
            string function = "lookup";
            // parse
            if (lookupRequest.ExtensibleObject != null && lookupRequest.ExtensibleObject.Attributes != null)
            {
                foreach (var attribute in lookupRequest.ExtensibleObject.Attributes)
                {
                    // Each attribute name maps to a one-element array holding an empty string,
                    // unlike the two-element value and operation arrays built by Add. A repeated
                    // name keeps one entry.
                    if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                        extensibleAttributeMap.Add(attribute.Name, new string[] { "" });
                }
            }

            // dictionaryMap is null for lookup, while extensibleAttributeMap is non-null and may
            // be empty.
            return CreateADConnectorParams(function, attributeMap, extensibleAttributeMap, null);
        }

        /// <summary>
        /// Builds search parameters from the request's top-level fields only. ExtensibleObject
        /// attributes are never read, and both map arguments are null.
        /// </summary>
        public static ADConnectorParams search(string json)
        {
            var serializer = new JavaScriptSerializer();
            var searchRequest = serializer.Deserialize<SearchRequest<ExtensibleObject>>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(searchRequest);
            attributeMap.Add("scriptHandler", searchRequest.ScriptHandler);
            attributeMap.Add("searchValue", searchRequest.SearchValue);
            attributeMap.Add("searchQuery", searchRequest.SearchQuery);
            attributeMap.Add("returnData", searchRequest.ReturnData.ToString());
            // Both keys are always present and hold null when ExtensibleObject is missing.
            attributeMap.Add("principalFieldName", searchRequest.ExtensibleObject?.PrincipalFieldName);
            attributeMap.Add("extensibleObjectType", searchRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            string function = "search";

            return CreateADConnectorParams(function, attributeMap, null, null);
        }

        #endregion CRUD Operations

        #region Password Operations

        /// <summary>
        /// Builds setPassword parameters. password and currentPassword go into attributeMap as
        /// given. principalFieldName and extensibleObjectType are always present and hold null when
        /// ExtensibleObject is null.
        /// </summary>
        public static ADConnectorParams Set_Password(string json)
        {
            var serializer = new JavaScriptSerializer();
            // PasswordRequest is passed to CreateAttributeMapDictionary, so it must be usable as a
            // RequestType<ExtensibleObject> and supplies the same eight base fields.
            var passwordRequest = serializer.Deserialize<PasswordRequest>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(passwordRequest);
            attributeMap.Add("scriptHandler", passwordRequest.ScriptHandler);
            attributeMap.Add("userIdentity", passwordRequest.ObjectIdentity);
            attributeMap.Add("operation", passwordRequest.Operation);
            attributeMap.Add("password", passwordRequest.Password);
            attributeMap.Add("currentPassword", passwordRequest.CurrentPassword);
            attributeMap.Add("principalFieldName", passwordRequest.ExtensibleObject?.PrincipalFieldName);
            attributeMap.Add("extensibleObjectType", passwordRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            string function = "setPassword";

            return CreateADConnectorParams(function, attributeMap, null, null);
        }

        /// <summary>
        /// Same keys as Set_Password, plus forceChange, with the function name resetPassword.
        /// </summary>
        public static ADConnectorParams Reset_Password(string json)
        {
            var serializer = new JavaScriptSerializer();
            var passwordRequest = serializer.Deserialize<PasswordRequest>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(passwordRequest);
            attributeMap.Add("scriptHandler", passwordRequest.ScriptHandler);
            attributeMap.Add("userIdentity", passwordRequest.ObjectIdentity);
            attributeMap.Add("operation", passwordRequest.Operation);
            attributeMap.Add("password", passwordRequest.Password);
            attributeMap.Add("currentPassword", passwordRequest.CurrentPassword);
            attributeMap.Add("principalFieldName", passwordRequest.ExtensibleObject?.PrincipalFieldName);
            // ForceChange reaches the receiver only as its ToString text.
            attributeMap.Add("forceChange", passwordRequest.ForceChange.ToString());
            attributeMap.Add("extensibleObjectType", passwordRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            string function = "resetPassword";

            return CreateADConnectorParams(function, attributeMap, null, null);
        }

        /// <summary>
        /// Same keys as Set_Password, with the function name validatePassword, except that
        /// principalFieldName may be missing.
        /// </summary>
        public static ADConnectorParams Validate_Password(string json)
        {
            var serializer = new JavaScriptSerializer();
            var passwordRequest = serializer.Deserialize<PasswordRequest>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(passwordRequest);
            attributeMap.Add("scriptHandler", passwordRequest.ScriptHandler);
            attributeMap.Add("userIdentity", passwordRequest.ObjectIdentity);
            attributeMap.Add("operation", passwordRequest.Operation);
            attributeMap.Add("password", passwordRequest.Password);
            attributeMap.Add("currentPassword", passwordRequest.CurrentPassword);
            // principalFieldName is added only when ExtensibleObject exists, so the key can be
            // absent here. extensibleObjectType below is always present and may be null.
            if (passwordRequest.ExtensibleObject != null)
                attributeMap.Add("principalFieldName", passwordRequest.ExtensibleObject.PrincipalFieldName);
            attributeMap.Add("extensibleObjectType", passwordRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            string function = "validatePassword";

            return CreateADConnectorParams(function, attributeMap, null, null);
        }

        #endregion Password Operations

        #region Suspend / Resume

        /// <summary>
        /// Builds suspend parameters from a SuspendResumeRequest, with effectiveDate in place of
        /// the operation and containerID keys. It then parses attributes exactly as Add does, into
        /// the same six nested maps and extensibleAttributeMap.
        /// </summary>
        public static ADConnectorParams suspend(string json)
        {
            var serializer = new JavaScriptSerializer();
            var sncRequest = serializer.Deserialize<SuspendResumeRequest>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(sncRequest);
            attributeMap.Add("scriptHandler", sncRequest.ScriptHandler);
            attributeMap.Add("userIdentity", sncRequest.ObjectIdentity);
            // EffectiveDate is passed as its ToString text, and no format is chosen here.
            attributeMap.Add("effectiveDate", sncRequest.EffectiveDate.ToString());
            // principalFieldName is always added. extensibleObjectType is added only after the
            // attribute loop, so a request without attributes has the first key but not the
            // second.
            attributeMap.Add("principalFieldName", sncRequest.ExtensibleObject?.PrincipalFieldName);

            var extensibleAttributeMap = new Dictionary<string, string[]>();
            var groupsMap = new Dictionary<string, string>();
            var permissionsMap = new Dictionary<string, string>();
            var managersMap = new Dictionary<string, string>();
            var computerAttributeMap = new Dictionary<string, string>();
            var computerGroupMap = new Dictionary<string, string>();
            var membersMap = new Dictionary<string, string>();
            string function = "suspend";

            if (sncRequest.ExtensibleObject != null && sncRequest.ExtensibleObject.Attributes != null)
            {
                // The routing chain matches Add's, so a Group, Permissions, Managers, Computer or
                // Members attribute on a suspend request fills the nested maps in the same way.
                foreach (var attribute in sncRequest.ExtensibleObject.Attributes)
                {
                    if (string.Equals(attribute.Name, groups, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!groupsMap.ContainsKey(ischParameter.Value))
                                    groupsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // group / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, permissions, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!permissionsMap.ContainsKey(ischParameter.Value))
                                    permissionsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // permission / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, managers, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!managersMap.ContainsKey(ischParameter.Value))
                                    managersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, computer, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (string.Equals(ischParameter.Name, "memberOf", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (ischParameter.Properties != null)
                                    {
                                        foreach (BaseProperty property in ischParameter.Properties)
                                        {
                                            // memberOf groups get the fixed action add even for a
                                            // suspend request.
                                            if (!computerGroupMap.ContainsKey(property.Value))
                                                computerGroupMap.Add(property.Value, "add"); // group / action
                                        }
                                    }
                                }
                                else
                                {
                                    if (!computerAttributeMap.ContainsKey(ischParameter.Name))
                                        computerAttributeMap.Add(ischParameter.Name, ischParameter.Value); // attribute / value
                                }
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, members, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!membersMap.ContainsKey(ischParameter.Value))
                                    membersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (attribute.Multivalued)
                    {
                        // Joins the list as in Add: for [x] the text is x, and for [x, y] it is
                        // "x, y".
                        string values = string.Empty;
                        for (int i = 0; i < attribute.ValueList.Count; i++)
                        {
                            if (i != attribute.ValueList.Count - 1)
                                values += attribute.ValueList[i] + ", ";
                            else
                                values += attribute.ValueList[i];
                        }
                        // If the same Name arrives twice, only the first value is kept.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { values, attribute.Operation.ToString() });
                    }
                    else if (string.Equals(attribute.DataType, "byteArray", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.ValueAsByteArray, attribute.Operation.ToString() });
                    }
                    else if (attribute.Value != null)
                    {
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.Value, attribute.Operation.ToString() });
                    }
                }

                // Placed inside the guard after the loop. Attributes never write to attributeMap
                // in this method, so nothing can collide with this key.
                attributeMap.Add("extensibleObjectType", sncRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            }

            var dictionaryMap = new Dictionary<string, Dictionary<string, string>>();
            dictionaryMap.Add("groupsMap", groupsMap);
            dictionaryMap.Add("permissionsMap", permissionsMap);
            dictionaryMap.Add("managersMap", managersMap);
            dictionaryMap.Add("computerAttributeMap", computerAttributeMap);
            dictionaryMap.Add("computerGroupMap", computerGroupMap);
            dictionaryMap.Add("membersMap", membersMap);

            // Returns all six nested maps plus the extensible map, each possibly empty.
            return CreateADConnectorParams(function, attributeMap, extensibleAttributeMap, dictionaryMap);
        }

        /// <summary>
        /// Identical to suspend except for the function name resume. Both take a
        /// SuspendResumeRequest and produce the same key set.
        /// </summary>
        public static ADConnectorParams resume(string json)
        {
            var serializer = new JavaScriptSerializer();
            var sncRequest = serializer.Deserialize<SuspendResumeRequest>(json);
            // create params dictionary
            var attributeMap = CreateAttributeMapDictionary(sncRequest);
            attributeMap.Add("scriptHandler", sncRequest.ScriptHandler);
            attributeMap.Add("userIdentity", sncRequest.ObjectIdentity);
            attributeMap.Add("effectiveDate", sncRequest.EffectiveDate.ToString());
            attributeMap.Add("principalFieldName", sncRequest.ExtensibleObject?.PrincipalFieldName);

            var extensibleAttributeMap = new Dictionary<string, string[]>();
            var groupsMap = new Dictionary<string, string>();
            var permissionsMap = new Dictionary<string, string>();
            var managersMap = new Dictionary<string, string>();
            var computerAttributeMap = new Dictionary<string, string>();
            var computerGroupMap = new Dictionary<string, string>();
            var membersMap = new Dictionary<string, string>();
            string function = "resume";

            if (sncRequest.ExtensibleObject != null && sncRequest.ExtensibleObject.Attributes != null)
            {
                // Attribute routing is again the same as in Add, Modify and suspend.
                foreach (var attribute in sncRequest.ExtensibleObject.Attributes)
                {
                    if (string.Equals(attribute.Name, groups, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!groupsMap.ContainsKey(ischParameter.Value))
                                    groupsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // group / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, permissions, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!permissionsMap.ContainsKey(ischParameter.Value))
                                    permissionsMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // permission / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, managers, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!managersMap.ContainsKey(ischParameter.Value))
                                    managersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, computer, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (string.Equals(ischParameter.Name, "memberOf", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (ischParameter.Properties != null)
                                    {
                                        foreach (BaseProperty property in ischParameter.Properties)
                                        {
                                            // As in suspend, memberOf groups get the fixed action
                                            // add.
                                            if (!computerGroupMap.ContainsKey(property.Value))
                                                computerGroupMap.Add(property.Value, "add"); // group / action
                                        }
                                    }
                                }
                                else
                                {
                                    if (!computerAttributeMap.ContainsKey(ischParameter.Name))
                                        computerAttributeMap.Add(ischParameter.Name, ischParameter.Value); // attribute / value
                                }
                            }
                        }
                    }
                    else if (string.Equals(attribute.Name, members, StringComparison.OrdinalIgnoreCase))
                    {
                        if (attribute.AttributeContainer != null && attribute.AttributeContainer.AttributeList != null)
                        {
                            foreach (BaseAttribute ischParameter in attribute.AttributeContainer.AttributeList)
                            {
                                if (!membersMap.ContainsKey(ischParameter.Value))
                                    membersMap.Add(ischParameter.Value, ischParameter.OperationEnum.ToString()); // account / action
                            }
                        }
                    }
                    else if (attribute.Multivalued)
                    {
                        // For an empty ValueList the loop never runs, and the stored value is the
                        // empty string.
                        string values = string.Empty;
                        for (int i = 0; i < attribute.ValueList.Count; i++)
                        {
                            if (i != attribute.ValueList.Count - 1)
                                values += attribute.ValueList[i] + ", ";
                            else
                                values += attribute.ValueList[i];
                        }
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { values, attribute.Operation.ToString() });
                    }
                    else if (string.Equals(attribute.DataType, "byteArray", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.ValueAsByteArray, attribute.Operation.ToString() });
                    }
                    else if (attribute.Value != null)
                    {
                        // Plain single-valued attributes keep their Value together with the
                        // Operation text.
                        if (!extensibleAttributeMap.ContainsKey(attribute.Name))
                            extensibleAttributeMap.Add(attribute.Name, new string[] { attribute.Value, attribute.Operation.ToString() });
                    }
                }

                // extensibleObjectType exists only when the attribute block ran, as in suspend.
                attributeMap.Add("extensibleObjectType", sncRequest.ExtensibleObject?.ExtensibleObjectType.ToString());
            }

            var dictionaryMap = new Dictionary<string, Dictionary<string, string>>();
            dictionaryMap.Add("groupsMap", groupsMap);
            dictionaryMap.Add("permissionsMap", permissionsMap);
            dictionaryMap.Add("managersMap", managersMap);
            dictionaryMap.Add("computerAttributeMap", computerAttributeMap);
            dictionaryMap.Add("computerGroupMap", computerGroupMap);
            dictionaryMap.Add("membersMap", membersMap);

            // Returns all six nested maps, which are empty when the request had no matching
            // attributes.
            return CreateADConnectorParams(function, attributeMap, extensibleAttributeMap, dictionaryMap);
        }

        #endregion Suspend / Resume

        #region Helpers

        /// <summary>
        /// The single place where ADConnectorParams is built. It passes all four arguments on
        /// unchanged, nulls included, so each public method decides its output shape by what it
        /// passes here.
        /// </summary>
        private static ADConnectorParams CreateADConnectorParams(string function, Dictionary<string, string> attributeMap, Dictionary<string, string[]> extensibleAttributeMap,
            Dictionary<string, Dictionary<string, string>> dictionaryMap)
        {
            return new ADConnectorParams(function, attributeMap, extensibleAttributeMap, dictionaryMap);
        }

        /// <summary>
        /// Fills every public method's attributeMap with eight connection and request fields,
        /// stored as given and possibly null. Any later Add call with one of these eight names
        /// would throw, so callers add only other keys. Delete keeps attribute names from
        /// overwriting them through its ContainsKey check.
        /// </summary>
        private static Dictionary<string, string> CreateAttributeMapDictionary(RequestType<ExtensibleObject> request)
        {
            var attributeMap = new Dictionary<string, string>();
            attributeMap.Add("requestID", request.RequestID);
            attributeMap.Add("executionMode", request.ExecutionMode);
            attributeMap.Add("targetID", request.TargetID);
            attributeMap.Add("hostUrl", request.HostUrl);
            attributeMap.Add("hostPort", request.HostPort);
            attributeMap.Add("hostLoginId", request.HostLoginId);
            // The host login password is copied into the same string map as the other connection
            // fields, so whatever reads attributeMap sees it.
            attributeMap.Add("hostLoginPassword", request.HostLoginPassword);
            attributeMap.Add("baseDN", request.BaseDN);
            return attributeMap;
        }

        #endregion Helpers
    }
}
