/*
 * JSON shape of a result sent back from a connector call. Status and the optional error code
 * serialize as enum names. It also holds error text, stack trace and a list of error tokens,
 * identity and system identifiers, and user and group search results. Password expiry and account
 * state flags complete the shape.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Management.Automation;
using IAMCommonLibrary;

namespace IAMRequestParseCmdlet.V4.Response
{
    public class PowershellDataResponse
    {
        public PowershellDataResponse()
        {
            // Starts true, so a response that never sets it reports the account as enabled. The
            // other bool flags default to false.
            accountEnabled = true;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public PowershellResponseStatus status { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public PowershellResponseErrorCode? errorCode { get; set; }
        public string errorText { get; set; }
        public PowershellFeildAttribute fieldMappings { get; set; }
        public string stacktraceText { get; set; }
        public string responseValue { get; set; }

        public List<EsbErrorToken> errorTokenList { get; set; }

        public bool failure { get; set; }
        public bool success { get; set; }

        public string identity { get; set; }
        public string managedSystemId { get; set; }
        public string objectType { get; set; }
        public string applicationId { get; set; }
        public IAMSearchResponse userList { get; set; }
        public IAMSearchResponse groupList { get; set; }


        /// <summary>
        /// Nullable, so expiry values stay null unless a caller fills them in.
        /// </summary>
        public long? passwordExpirationDate { get; set; }
        public int? daysToExpiration { get; set; }

        public bool passwordChangeNeeded { get; set; }
        public bool accountEnabled { get; set; }
        public bool accountFound { get; set; }

        public bool communicationException { get; set; }

        public string parentAuditLogId { get; set; }
    }
}
