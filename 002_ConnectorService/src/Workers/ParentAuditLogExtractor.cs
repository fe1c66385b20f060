using ConnectorService.Interfaces;
using Newtonsoft.Json.Linq;

namespace ConnectorService.Workers
{
    public class ParentAuditLogExtractor : IParentAuditLogExtractor
    {
        /// <summary>
        /// The request's parentAuditLogId, or null when it has none.
        /// </summary>
        public string GetParentAuditLogId(string jsonRequest, string requestGUID)
        {
            return (JToken.Parse(jsonRequest) as JObject)?["parentAuditLogId"]?.ToString();
        }
    }
}
