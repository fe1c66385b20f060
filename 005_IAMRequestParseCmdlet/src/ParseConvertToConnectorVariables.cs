/*
 * Implements the ConvertTo-ConnectorVariables cmdlet, which dispatches a JSON request to a
 * converter method by name. It reads the JSON's "operation" value and finds the first public
 * static method on Converter whose name matches it, ignoring case. It invokes that method with the
 * whole JSON string as its only argument and writes the result to the pipeline as
 * ADConnectorParams. An unknown operation throws ArgumentException.
 */
using IAMCommonLibrary;
using IAMRequestParseCmdlet.Entities;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Web.Script.Serialization;
using System.Reflection;

namespace IAMRequestParseCmdlet
{
    [Cmdlet(VerbsData.ConvertTo, "ConnectorVariables")]
    public class ParseConvertToConnectorVariables : PSCmdlet
    {
        [Parameter(HelpMessage = "Json data", Mandatory = true)]
        public string Json { get; set; }

        protected override void ProcessRecord()
        {
            if (String.IsNullOrEmpty(Json)) {
                throw new System.ArgumentException("Json property can't be null or empty");
            }

            //Prepare probably huge json
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The serializer's default length limit would reject long payloads, so it is raised to
            // the largest allowed value.
            serializer.MaxJsonLength = Int32.MaxValue;

            //Get json to dictionary
            Dictionary<string, object> valuePairsObject = serializer.Deserialize<Dictionary<string, object>>(Json);

            //Get operation
            string operationKeyName = "operation";
            if (!valuePairsObject.ContainsKey(operationKeyName)) {
                throw new System.ArgumentException($"Could not found 'Operation' feild");
            }
            // If the value is not a string, `as` yields null, no method name equals null, and the
            // check below throws.
            string functionName = valuePairsObject[operationKeyName] as string;

            //Try get operation converter
            MethodInfo[] methodInfos = typeof(Converter).GetMethods(BindingFlags.Public | BindingFlags.Static);
            // Overloads are not distinguished, so whichever matching method the reflection call
            // lists first is used.
            MethodInfo methodInfo = methodInfos.FirstOrDefault(m => m.Name.Equals(functionName, StringComparison.CurrentCultureIgnoreCase));

            if (methodInfo is null) {
                throw new System.ArgumentException($"Could not found method with '{functionName}' name");
            }

            // If the method returns something other than ADConnectorParams, `as` gives null and
            // null is written.
            ADConnectorParams data = methodInfo.Invoke(null, new[] { Json }) as ADConnectorParams;
            WriteObject(data);
        }
    }
}
