/*
 * A value of type T paired with an optional operation, which is read from JSON as an enum name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Management.Automation;

namespace IAMRequestParseCmdlet.V4
{
    public class OperationalConnectorValue<T>
    {
        public T value { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public AttributeOperationEnum? operation { get; set; }
    }
}
