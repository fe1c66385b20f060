/*
 * Declares a disposable processor that runs a script request and sends the result, with a
 * raw-string send overload beside the structured one.
 */
using ConnectorService.Entities;
using System;

namespace ConnectorService.Interfaces
{
    public interface IOperationProcessor : IDisposable
    {
        void CompleteRequest(string jsonData, string replyTo, string operation, bool isImmediate, bool sendResponse, string requestGUID, string typeId);
        ProvisioningResponse ExecutePowershell(string jsonData, bool isImmediate);
        void SendResponse(ProvisioningResponse powershellResult, PowershellRequestData requestData, string replyTo, string operation, string typeId, string requestGUID);
        /// <summary>
        /// Here requestGUID defaults to null, unlike the structured overload where it must be
        /// passed.
        /// </summary>
        void SendResponse(string responseData, string requestGUID = null);
    }
}
