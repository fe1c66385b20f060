/*
 * Runs a configured PowerShell script on request JSON and sends the outcome back over RabbitMQ.
 * CompleteRequest is the main path: it calls ExecutePowershell, which checks the configured script
 * path and hands it to the PowerShell worker, then logs the result text. When asked to respond, it
 * deserializes the same JSON into PowershellRequestData and calls SendResponse. SendResponse turns
 * the result into response text, picks a response type name from the operation and type id, and
 * has the responder worker send a RabbitMQ sender built from those values. Other services are
 * resolved from the container on each call; only the PowerShell worker is held, and Dispose
 * releases it.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using ConnectorService.Entities;
using ConnectorService.Exceptions;
using ConnectorService.Helpers;
using ConnectorService.Workers;
using Autofac;
using ConnectorService.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IAMCommonLibrary;
using IAMQueryManager;
using IAMQueryManager.Interfaces;
using IAMQueryManager.RabbitMQBroker;

namespace ConnectorService.Managers
{
    public class OperationProcessor : IOperationProcessor, IDisposable
    {
        IContainer _container;
        IPowershellWorker _psWorker;

        /// <summary>
        /// The PowerShell worker is resolved once and kept for the object's lifetime, because
        /// Dispose must release that same instance. Every other service is resolved fresh inside
        /// each method.
        /// </summary>
        public OperationProcessor(IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container can not be null at WorkflowProcessor ctor");
            }
            _container = container;
            _psWorker = _container.Resolve<IPowershellWorker>();
        }

        /// <summary>
        /// The checks run in order. A null path throws ArgumentNullException without logging. A
        /// path that does not name an existing file is logged to all production providers and then
        /// throws ArgumentException. The check repeats on every execution, so a script removed at
        /// run time is caught before PowerShell starts.
        /// </summary>
        private string GetScriptPath()
        {
            var configWorker = _container.Resolve<IConfigFileWorker>();
            var logManager = _container.Resolve<ILogManager>();
            string scriptPath = configWorker.PowershellScriptPath;            

            if ( scriptPath == null )
            {
                throw new ArgumentNullException("scriptPath can't be null at ProcessingRequestManager ctor");
            }
            if (!System.IO.File.Exists(scriptPath))
            {
                logManager.WriteCompleteLog("scriptPath should be a an existing file for initializing ProcessingRequestManager", LogType.Error, ReflectionHelper.GetFullMethodName());
                throw new ArgumentException("scriptPath should be a an existing file for initializing ProcessingRequestManager");
            }

            return scriptPath;            
        }

        /// <summary>
        /// Executes the configured powershell script with jsonData as parameter
        /// </summary>
        /// <param name="jsonData"></param>
        /// <param name="isImmediate"></param>
        /// <returns>Returns ProvisioningResponse with comand execution result</returns>
        public ProvisioningResponse ExecutePowershell(string jsonData, bool isImmediate)
        {
            string scriptPath = GetScriptPath();
            return _psWorker.RunPowershellScriptv4(scriptPath, jsonData, isImmediate);
        }

        /// <summary>
        /// Sends response text that is already built, with no queue, correlation id or type. A null
        /// requestGUID becomes an empty string before it is passed to the debug log.
        /// </summary>
        public void SendResponse(string responseData, string requestGUID = null)
        {
            requestGUID = requestGUID ?? string.Empty;
            var logManager = _container.Resolve<ILogManager>();
            logManager.WriteDebugLog($"Response to IAM: {responseData}", 
                LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);            
            var senderBuilder = _container.Resolve<ISenderBuilder>();
            var respondingWorker = _container.Resolve<IIAMResponderWorker>();
            RabbitMQSender responder = senderBuilder.RabbitMQBulder()
                                                    .Build(responseData);
            respondingWorker.SendRespondeBack(responder);
        }

        /// <summary>
        /// The first debug entry receives requestGUID exactly as passed; only the later entries get
        /// the empty-string substitute. The correlation id from requestData is used both for the
        /// sender and for the final log line.
        /// </summary>
        public void SendResponse(ProvisioningResponse powershellResult, PowershellRequestData requestData,  string replyTo, string operation,string typeId, string requestGUID)
        {
            var senderBuilder = _container.Resolve<ISenderBuilder>();
            var respondingWorker = _container.Resolve<IIAMResponderWorker>();
            var responseWorker = _container.Resolve<IIAMResponse>();
            var logManager = _container.Resolve<ILogManager>();

            logManager.WriteDebugLog($"Invoked SendResponse. ReplyTo = '{replyTo}', CorrelationID = '{requestData.CorrelationId}', TypeID = '{typeId}'",
                LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);
            
            string responseRaw = responseWorker.GetResponse(requestData, powershellResult);
            requestGUID = requestGUID ?? string.Empty;

            logManager.WriteDebugLog($"Response to IAM: {responseRaw}", 
                LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);

            var iamResponseType = GetResponseType(operation, typeId);
            ISender responder = senderBuilder.RabbitMQBulder()
                                             .Build(responseRaw, replyTo, operation, requestData.CorrelationId, iamResponseType);
            respondingWorker.SendRespondeBack(responder);
            logManager.WriteDebugLog($"Response was sent to : Queue = '{replyTo}', CorrelationID = '{requestData.CorrelationId}', ResponseType = '{iamResponseType}'", 
                LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);
        }

        /// <summary>
        /// The script runs whether or not a response is wanted. jsonData is deserialized into
        /// PowershellRequestData only when sendResponse is true, so malformed JSON throws only on
        /// that path, after the script has already run.
        /// </summary>
        public void CompleteRequest(string jsonData, string replyTo, string operation, bool isImmediate, bool sendResponse, string requestGUID,string typeId)
        {
            var logManager = _container.Resolve<ILogManager>();
            var responseWorker = _container.Resolve<IIAMResponse>();
            logManager.WriteDebugLog(String.Format("Invoking ExecutePowerShell(jsonData, isImmediate) with isImmediate '{0}'", isImmediate), 
                LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);
            var powershellResult = ExecutePowershell(jsonData, isImmediate);

            string resultMsg = GetMessageStringFromList(powershellResult);
            // An empty message text means no errors were reported, so the log shows SUCCESS. This
            // value is used only for logging and never goes into the response.
            if (String.IsNullOrEmpty(resultMsg))
            { resultMsg = "SUCCESS"; }
            logManager.WriteDebugLog($"Powershell operation '{operation}' completed, Execution result: {resultMsg}", 
                LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);

            if (sendResponse)
            {
                logManager.WriteDebugLog("sendResponse flag is set to 'true', invoking SendResponse", 
                    LogType.Info, ReflectionHelper.GetFullMethodName(),requestGUID);
                var requestData = JsonConvert.DeserializeObject<PowershellRequestData>(jsonData);
                SendResponse(powershellResult, requestData, replyTo, operation, typeId, requestGUID);
            }
        }

        /// <summary>
        /// Joins the non-blank error messages with line breaks and, when HasReturnData is set,
        /// appends the return message. For messages "disk full", " " and "retry", the result is
        /// "disk full", a newline, "retry", a newline. A null response or an empty list returns an
        /// empty string even when return data exists.
        /// </summary>
        public static string GetMessageStringFromList(ProvisioningResponse provisioningResponse)
        {
            List<string> listOfMessages = provisioningResponse?.ErrorMessage;
            if (listOfMessages == null || listOfMessages.Count == 0)
            { return String.Empty; }

            System.Text.StringBuilder outputMessage = new System.Text.StringBuilder();
            foreach (var item in listOfMessages)
            {
                if (!String.IsNullOrWhiteSpace(item))
                    outputMessage.AppendLine(item);
            }
            if (provisioningResponse.HasReturnData)
            {
                outputMessage.Append($"ReturnData: {provisioningResponse.Message}");
            }
            return outputMessage.ToString();
        }

        /// <summary>
        /// Maps the upper-cased operation to a response type name. For SAVE, DELETE and SEARCH, the
        /// type id, compared ignoring case, picks the group or user variant. An unknown operation
        /// keeps its original casing: "Rename" gives "RenameUserProvisioningConnectorResponse", and
        /// a null operation gives "UserProvisioningConnectorResponse".
        /// </summary>
        private string GetResponseType(string operation, string typeId)
        {
            switch (operation?.ToUpper())
            {
                case "GET_METADATA":
                    return "GetMetadataProvisioningConnectorResponse";
                case "SAVE":
                    if (String.Equals(typeId, "SaveGroupProvisioningConnectorRequest", StringComparison.CurrentCultureIgnoreCase))
                        return "SaveGroupProvisioningConnectorResponse";
                    else
                        return "SaveUserProvisioningConnectorResponse";
                case "RESET_PASSWORD":
                    return "ResetPasswordUserProvisioningConnectorResponse";
                case "SUSPEND":
                    return "SuspendUserProvisioningConnectorResponse";
                case "RESUME":
                    return "ResumeUserProvisioningConnectorResponse";
                case "DELETE":
                    if (String.Equals(typeId, "DeleteGroupProvisioningConnectorRequest", StringComparison.CurrentCultureIgnoreCase))
                        return "DeleteGroupProvisioningConnectorResponse";
                    else
                        return "DeleteUserProvisioningConnectorResponse";
                case "SEARCH":
                    if (String.Equals(typeId, "SearchGroupProvisioningConnectorRequest", StringComparison.CurrentCultureIgnoreCase))
                        return "SearchGroupProvisioningConnectorResponse";
                    else
                        return "SearchUserProvisioningConnectorResponse";
                case "TEST":
                    return "TestUserProvisioningConnectorResponse";
                case "LOGIN":
                    return "LoginUserProvisioningConnectorResponse";
                default:
                    return $"{operation}UserProvisioningConnectorResponse";
            }
        }

        /// <summary>
        /// Releases the PowerShell worker that has been held since construction.
        /// </summary>
        public void Dispose()
        {
            _psWorker?.Dispose();
        }
    }
}
