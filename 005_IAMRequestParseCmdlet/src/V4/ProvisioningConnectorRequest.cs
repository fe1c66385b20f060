/*
 * Top-level V4 request: a user ID and a list of connector objects, of which only the first is
 * read.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Management.Automation;

namespace IAMRequestParseCmdlet.V4
{
    public class ProvisioningConnectorRequest
    {
        public string userId { get; set; }
        public List<UserConnectorObject> attributes { get; set; }
    }
}
