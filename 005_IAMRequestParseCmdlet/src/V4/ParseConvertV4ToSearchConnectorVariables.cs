/*
 * Implements the ConvertTo-SearchConnectorVariablesV4 cmdlet, which reads one connector object,
 * not a request wrapper, from JSON for a search. It outputs ADConnectorParams with only a flat
 * parameters map: request ID, search query, comma-joined names of the attributes to return,
 * identity name and host connection details. The extended maps are passed as null and the key CSV
 * as empty.
 */
using IAMCommonLibrary;
using IAMRequestParseCmdlet.V4;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Text;

namespace IAMRequestParseCmdlet.V4
{
    [Cmdlet(VerbsData.ConvertTo, "SearchConnectorVariablesV4")]
    public class ParseConvertV4ToSearchConnectorVariables : PSCmdlet
    {
        [Parameter(HelpMessage = "Json data", Mandatory = true)]
        public string Json { get; set; }

        protected override void ProcessRecord()
        {
            UserConnectorObject provisioning = JsonConvert.DeserializeObject<UserConnectorObject>(Json);

            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // metaData and metaData.attributes are dereferenced here without checks, so both must
            // be present.
            string requestID = provisioning.metaData.requestID;
            // The match on "searchQuery" is exact and case-sensitive. If the attribute is absent,
            // or its value list is empty, the query becomes an empty string. A present attribute
            // must have a non-null values list.
            StringConnectorAttribute searchQueryValue = provisioning.metaData.attributes.FirstOrDefault(attr => String.Equals(attr.name, "searchQuery"));
            string searchQuery = searchQueryValue?.values.FirstOrDefault()?.value ?? String.Empty;
            string returnData = GetReturnData(provisioning);
            string userIdentity = provisioning.identityName;

            parameters.Add("requestID", requestID);
            parameters.Add("searchQuery", searchQuery);
            parameters.Add("returnData", returnData);
            // principalFieldName and identityName both receive the object's identityName.
            parameters.Add("principalFieldName", userIdentity);
            parameters.Add("hostLoginId", provisioning.metaData?.login);
            parameters.Add("hostLoginPassword", provisioning.metaData?.password);
            parameters.Add("hostUrl", provisioning.metaData?.url);
            parameters.Add("identityName", provisioning?.identityName);

            IAMRequestParseCmdlet.Entities.ADConnectorParams data = new Entities.ADConnectorParams("", parameters, null, null);
            WriteDataObject(data);
        }

        /// <summary>
        /// Same join as in the V4 provisioning cmdlet: "mail,cn" for attributes mail and cn, and
        /// empty for a null list.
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
        /// The single output point, virtual so a subclass can capture the result.
        /// </summary>
        protected virtual void WriteDataObject(IAMRequestParseCmdlet.Entities.ADConnectorParams data)
        {
            WriteObject(data);
        }
    }
}
