/*
 * Settable string fields describing one request and where its reply goes. JsonProperty fixes the
 * JSON name of ParentAuditLogId as parentAuditLogId.
 */
using Newtonsoft.Json;

namespace ConnectorService.Entities
{
    public class PowershellRequestData
    {
        public string Operation { get; set; }

        public string ReplyTo { get; set; }

        public string ConnectorName { get; set; }

        public string Request { get; set; }

        public string RequestId { get; set; }

        public string CorrelationId { get; set; }

        public string RequestClass { get; set; }

        [JsonProperty("parentAuditLogId")]
        public string ParentAuditLogId { get; set; }

        public PowershellRequestData()
        {
        }
    }
}
