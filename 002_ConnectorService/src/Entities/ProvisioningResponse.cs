/*
 * Result of a provisioning operation: a success or failure status, an optional message and return
 * payload, and a list of error messages that both constructors set to a non-null list.
 */
using System.Collections.Generic;

namespace ConnectorService.Entities
{
    public class ProvisioningResponse
    {
        public enum StatusCodeType
        {
            success,
            failure
        }

        public bool HasReturnData { get; set; }

        public StatusCodeType OperationStatus { get; set; }

        public string Message { get; set; }

        public object ReturnData { get; set; }

        public List<string> ErrorMessage { get; set; }

        public ProvisioningResponse(StatusCodeType resultStatus, List<string> message)
        {
            OperationStatus = resultStatus;
            // A null list is replaced by an empty one, so callers can append errors without a null
            // check.
            if (message != null)
            {
                ErrorMessage = message;
            }
            else
            {
                ErrorMessage = new List<string>();
            }
        }

        public ProvisioningResponse()
        {
            ErrorMessage = new List<string>();
        }
    }
}
