/*
 * A named attribute from the request JSON, with its list of values (each carrying an optional
 * operation) and a primary-key flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Management.Automation;

namespace IAMRequestParseCmdlet.V4
{
    public class ConnectorAttribute
    {
        public string name { get; set; }
        public List<StringOperationalConnectorValue> values { get; set; }
        public bool isPrimaryKey { get; set; }
    }
}
