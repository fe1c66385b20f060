/*
 * Declares a disposable script runner with two entry points returning ProvisioningResponse and two
 * callback runners that report errors through an out string.
 */
using ConnectorService.Entities;
using System;
using System.Collections.Generic;

namespace ConnectorService.Interfaces
{
    public interface IPowershellWorker : IDisposable
    {
        ProvisioningResponse RunPowershellScript(string scriptPath, string function, Dictionary<string, string> attributeMap, Dictionary<string, string[]> extensibleAttributeMap, Dictionary<string, Dictionary<string, string>> dictionaryMap, string buldData);
        ProvisioningResponse RunPowershellScriptv4(string scriptPath, string requestData, bool isImmediate);
        /// <summary>
        /// Because errorMessage is an out parameter, the language requires every implementation to
        /// assign it before a normal return.
        /// </summary>
        bool RunPowerShellRequestCallbackScript(string scriptPath, string requestData, out string errorMessage);
        string RunPowerShellResponseModificationCallback(string scriptPath, string requestData, out string errorMessage);
    }
}
