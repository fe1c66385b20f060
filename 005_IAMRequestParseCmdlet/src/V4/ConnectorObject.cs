/*
 * JSON shape of one object to provision. It holds the object's identity name and value, and an
 * operation and object type read as enum names through StringEnumConverter. It also holds request
 * metadata, the previous identity value, the attributes to apply and an optional user password.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Management.Automation;

namespace IAMRequestParseCmdlet.V4
{
    public class ConnectorObject
    {
        public string identityName { get; set; }
        public string identityValue { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public AttributeOperationEnum? operation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ProvisioningObjectType? type { get; set; }

        public ConnectorObjectMetaData metaData { get; set; }
        public string originalIdentityValue { get; set; }
        public List<StringConnectorAttribute> attributes { get; set; }

        public string userPassword { get; set; }
    }
}
