/*
 * Reply document for a connection-test broadcast. Each instance gets a fresh GUID id and the
 * TESTCONNECTION operation when it is created.
 */
using ConnectorService.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System;

namespace ConnectorService.Entities
{
    public class BroadcastConnectorReplyDoc
    {

        public string id { get; private set; }
        public string host { get; set; }
        public string managedSystemId { get; set; }
        public string connectorId { get; set; }
        public string applicationId { get; set; }
        public string date { get; set; }
        public string operation { get; set; }
        /// <summary>
        /// StringEnumConverter writes the status as its name, Ok or Error, instead of 0 or 1.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public BroadcastResultType status { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null, so a reply with no error still carries an
        /// empty lastError.
        /// </summary>
        public string lastError { get; set; } = "";

        public BroadcastConnectorReplyDoc()
        {
            id = Guid.NewGuid().ToString();
            operation = "TESTCONNECTION";
        }
    }
}
