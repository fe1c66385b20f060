/*
 * Builds one log message from a provisioning request, carrying its log type, event source and
 * request GUID alongside the text.
 */
using ConnectorService.Interfaces;
using IAMRequestParseCmdlet.V4;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SimulationConverter;

namespace ConnectorService.Entities
{
    /// <summary>
    /// A received request as a log entry: the request as JSON, its password values hidden.
    /// </summary>
    public class LogMessageLorneTixRequest : ILogMessage
    {
        public LogMessageLorneTixRequest(ProvisioningConnectorRequest request, LogType logType, string eventSource, string requestGUID)
        {
            string hidden;
            // The request becomes a JToken for HidePasswordInJSON. On true, its out text becomes
            // Message; on false, the request is serialized again with JsonConvert.
            Message = JSONHidePassword.HidePasswordInJSON(JToken.FromObject(request), out hidden) ? hidden : JsonConvert.SerializeObject(request);
            LogType = logType;
            EventSource = eventSource;
            RequestGUID = requestGUID;
        }

        public string Message { get; private set; }
        public LogType LogType { get; private set; }
        public string EventSource { get; private set; }
        public string RequestGUID { get; private set; }
    }
}
