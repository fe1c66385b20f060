/*
 * Connection and request data for a connector object: request ID, target system URL, optional
 * port, protocol, login credentials, base DN, and extra attributes whose first values become
 * cmdlet parameters.
 */
using System.Collections.Generic;
using System.Management.Automation;

namespace IAMRequestParseCmdlet.V4
{
    public class ConnectorObjectMetaData
    {
        public string requestID { get; set; }
        public string executionMode { get; set; }
        public string managedSystemId { get; set; }
        public string url { get; set; }
        public int? port { get; set; }
        public string communicationProtocol { get; set; }
        public string login { get; set; }
        public string password { get; set; }
        public string baseDN { get; set; }
        public List<StringConnectorAttribute> attributes { get; set; }
    }

}
