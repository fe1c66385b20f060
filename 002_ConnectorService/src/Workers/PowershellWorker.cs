/*
 * Runs PowerShell script files on a runspace pool opened in the constructor and closed by Dispose.
 * Each call creates its own PowerShell instance attached to that pool. The call builds a wrapper
 * script: a Param block naming the arguments, then the call operator on the single-quoted script
 * path. Positional arguments bind to those Param names in order, and the target script, running in
 * a child scope, can read them as inherited variables. Provisioning runs report through
 * ProvisioningResponse, while callback runs report through a bool or output text plus an error
 * string in an out parameter.
 */
using ConnectorService.Entities;
using ConnectorService.Helpers;
using ConnectorService.Interfaces;
using IAMCommonLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.Text;

namespace ConnectorService.Workers
{
    public class PowershellWorker : IPowershellWorker, IDisposable
    {
        /// <summary>
        /// Set to null by Dispose; every run method assigns it to PowerShell.RunspacePool.
        /// </summary>
        RunspacePool _runspace;

        public PowershellWorker()
        {
            _runspace = RunspaceFactory.CreateRunspacePool();
            // The pool must be open before any PowerShell instance uses it.
            _runspace.Open();
        }

        /// <summary>
        /// The overall status is failure if Invoke throws or if any error record is written, and
        /// success otherwise. Each error record adds its own entry to ErrorMessage. For example, a
        /// clean Invoke with two error records gives failure with two messages.
        /// </summary>
        public ProvisioningResponse RunPowershellScript(string script, string function, Dictionary<string, string> attributeMap, Dictionary<string, string[]> extensibleAttributeMap, Dictionary<string, Dictionary<string, string>> dictionaryMap, string bulkData) {
            ProvisioningResponse provisioningResult = new ProvisioningResponse();

            using (var powershell = PowerShell.Create()) {
                //method call code
                var powershellScriptCode = new StringBuilder();
                powershellScriptCode.AppendLine("Param([System.Object]$bulkData, [System.Object]$function, [System.Object]$attributeMap, [System.Object]$extensibleAttributeMap, [System.Object]$dictionaryMap)");
                // Doubling quotes keeps a path such as C:\it's\run.ps1 as one literal,
                // 'C:\it''s\run.ps1'.
                powershellScriptCode.AppendFormat("&'{0}'", EscapeSingleQuotes(script));

                powershell.RunspacePool = _runspace;
                powershell.AddScript(powershellScriptCode.ToString());
                // The order of these calls must match the Param list above, or values bind to the
                // wrong names.
                powershell.AddArgument(bulkData);
                powershell.AddArgument(function);
                powershell.AddArgument(attributeMap);
                powershell.AddArgument(extensibleAttributeMap);
                powershell.AddArgument(dictionaryMap);

                // Remembers a thrown exception, so the else branch below cannot turn that failure
                // into success when there are no error records.
                bool isFailure = false;
                try
                {
                    powershell.Invoke();
                }
                catch (Exception ex)
                {
                    isFailure = true;
                    provisioningResult.OperationStatus = ProvisioningResponse.StatusCodeType.failure;
                    provisioningResult.ErrorMessage.Add(ex.ToString() + Environment.NewLine);
                }

                if (powershell.Streams.Error.Count > 0)
                {
                    var errorMessage = new StringBuilder();
                    provisioningResult.OperationStatus = ProvisioningResponse.StatusCodeType.failure;

                    // These are exceptions, thrown from a PowerShell code
                    foreach (var theError in powershell.Streams.Error) {
                        errorMessage.Append(theError.ToString());
                        errorMessage.AppendLine();
                        
                        if (theError.InvocationInfo != null) {
                            errorMessage.Append(theError.InvocationInfo.PositionMessage);
                            errorMessage.AppendLine();
                        }
                        
                        if (theError.CategoryInfo != null) {
                            // A fixed culture keeps the category text the same whatever the
                            // machine's culture.
                            var culture = CultureInfo.GetCultureInfo("en-us");
                            var categoryMessage = theError.CategoryInfo.GetMessage(culture);
                            errorMessage.AppendFormat("CategoryInfo: {0}", categoryMessage);
                            errorMessage.AppendLine();
                        }
                        
                        if (theError.FullyQualifiedErrorId != null) {
                            errorMessage.AppendFormat("FullyQualifiedErrorId: {0}", theError.FullyQualifiedErrorId);
                            errorMessage.AppendLine();
                        }
                        provisioningResult.ErrorMessage.Add(errorMessage.ToString());
                        // Clearing the builder gives each record its own entry instead of
                        // accumulating text from earlier records.
                        errorMessage.Clear();
                    }
                }
                else {
                    provisioningResult.OperationStatus = isFailure ? ProvisioningResponse.StatusCodeType.failure : ProvisioningResponse.StatusCodeType.success;
                }
            }

            return provisioningResult;
        }

        //this method is for testing powershell scripts
        internal static Collection<PSObject> RunPowershellSample(string scriptFileName, string someText)
        {
            // Create Runspace without restricted powershell environment, elavated privileges required
            using (Runspace runspace = RunspaceFactory.CreateRunspace())
            {
                // Uses its own single runspace rather than the shared pool, and sets $param in it
                // before the script runs.
                runspace.Open();
                // Set some “global” variables in PowerShell context.SetParameter(string)
                runspace.SessionStateProxy.SetVariable("param", someText);

                // Create PowerShell process for script
                using (System.Management.Automation.PowerShell powerShell = System.Management.Automation.PowerShell.Create())
                {
                    //Powershell can execute only one command or script at the same time. Since Backend services works in parallel, we need a new Runspace
                    powerShell.Runspace = runspace;
                    // The value is added as script text, so it is parsed as PowerShell code and
                    // not read as a file.
                    powerShell.AddScript(scriptFileName);

                    //execute the script and return
                    return powerShell.Invoke();
                }
            }
        }

        public void Dispose()
        {
            // The null check makes a second Dispose do nothing.
            if (_runspace != null)
            {
                _runspace.Dispose();
                _runspace = null;
            }
        }

        /// <summary>
        /// Returns true only when Invoke does not throw and no error records appear, in which case
        /// errorMessage stays null. Path validation happens in CreateCallbackScript, outside the
        /// try, so a bad path throws to the caller instead of returning false.
        /// </summary>
        public bool RunPowerShellRequestCallbackScript(string scriptPath, string requestData, out string errorMessage)
        {
            errorMessage = null;
            using (var powershell = CreateCallbackScript(scriptPath, requestData, "RunPowerShellRequestCallbackScript"))
            {
                try
                {
                    powershell.Invoke();
                    errorMessage = GetPowerShellErrors(powershell);
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    errorMessage = "Got Exception at RunPowerShellRequestCallbackScript - " + ex.ToString();
                    return false;
                }
            }
        }

        /// <summary>
        /// Each output object becomes one line of the result; a null object adds an empty line. The
        /// text is returned even when errorMessage is set. Only an exception from Invoke gives
        /// null, with the exception text in errorMessage.
        /// </summary>
        public string RunPowerShellResponseModificationCallback(string scriptPath, string requestData, out string errorMessage)
        {
            errorMessage = null;
            using (var powershell = CreateCallbackScript(scriptPath, requestData, "RunPowerShellResponseModificationCallback"))
            {
                try
                {
                    var output = new StringBuilder();
                    foreach (PSObject psObject in powershell.Invoke())
                    {
                        output.AppendLine(psObject?.ToString());
                    }
                    errorMessage = GetPowerShellErrors(powershell);
                    return output.ToString();
                }
                catch (Exception ex)
                {
                    errorMessage = "Got Exception at RunPowerShellResponseModificationCallback - " + ex.ToString();
                    return null;
                }
            }
        }

        //a callback script gets the request data as $inputData
        private PowerShell CreateCallbackScript(string scriptPath, string requestData, string caller)
        {
            // Both path checks run before a PowerShell instance exists, so a throw leaves nothing
            // to dispose.
            if (string.IsNullOrWhiteSpace(scriptPath))
            {
                throw new ArgumentNullException("script path should not be null at " + caller);
            }
            if (!File.Exists(scriptPath))
            {
                throw new ArgumentException("specified scriptPath does not exist at " + caller);
            }
            // The caller owns this instance; both callers dispose it through using.
            var powershell = PowerShell.Create();
            //method call code
            var powershellScriptCode = new StringBuilder();
            // Declared as String, so the target script sees the request as the string $inputData.
            powershellScriptCode.AppendLine("Param([System.String]$inputData)");
            powershellScriptCode.AppendFormat("&'{0}'", EscapeSingleQuotes(scriptPath));

            powershell.RunspacePool = _runspace;
            powershell.AddScript(powershellScriptCode.ToString());
            powershell.AddArgument(requestData);
            return powershell;
        }

        /// <summary>
        /// Returns null when there are no error records, which callers test with
        /// IsNullOrWhiteSpace. Unlike the provisioning methods, all records are joined into one
        /// string.
        /// </summary>
        private string GetPowerShellErrors(PowerShell powershell)
        {
            string errorMessage = null;
            if (powershell.Streams.Error.Count > 0)
            {
                var errorMessageStringBuilder = new StringBuilder();
                // These are exceptions, thrown from a PowerShell code
                foreach (var theError in powershell.Streams.Error)
                {
                    errorMessageStringBuilder.Append(theError.ToString());
                    errorMessageStringBuilder.AppendLine();

                    if (theError.InvocationInfo != null)
                    {
                        errorMessageStringBuilder.Append(theError.InvocationInfo.PositionMessage);
                        errorMessageStringBuilder.AppendLine();
                    }

                    if (theError.CategoryInfo != null)
                    {
                        var culture = CultureInfo.GetCultureInfo("en-us");
                        var categoryMessage = theError.CategoryInfo.GetMessage(culture);
                        errorMessageStringBuilder.AppendFormat("CategoryInfo: {0}", categoryMessage);
                        errorMessageStringBuilder.AppendLine();
                    }

                    if (theError.FullyQualifiedErrorId != null)
                    {
                        errorMessageStringBuilder.AppendFormat("FullyQualifiedErrorId: {0}", theError.FullyQualifiedErrorId);
                        errorMessageStringBuilder.AppendLine();
                    }
                }
                errorMessage = errorMessageStringBuilder.ToString();
            }
            return errorMessage;
        }

        /// <summary>
        /// Works like RunPowershellScript but passes only $requestData and $isImmediate. Any output
        /// object whose base object implements IResponseData fills ReturnData.
        /// </summary>
        public ProvisioningResponse RunPowershellScriptv4(string scriptPath, string requestData, bool isImmediate)
        {
            ProvisioningResponse provisioningResult = new ProvisioningResponse();

            using(var powershell = PowerShell.Create()) {
                //method call code
                var powershellScriptCode = new StringBuilder();
                powershellScriptCode.AppendLine("Param([System.Object]$requestData, [System.Object]$isImmediate)");
                powershellScriptCode.AppendFormat("&'{0}'", EscapeSingleQuotes(scriptPath));

                powershell.RunspacePool = _runspace;
                powershell.AddScript(powershellScriptCode.ToString());
                powershell.AddArgument(requestData);
                powershell.AddArgument(isImmediate);

                bool isFailure = false;
                try
                {
                    Collection<PSObject> PSOutputs = powershell.Invoke();
                    if(PSOutputs != null) {
                        // Outputs of other types are skipped. If several implement IResponseData,
                        // the last one wins: outputs [text, r1, r2] give ReturnData from r2 with
                        // HasReturnData true.
                        foreach(PSObject psObject in PSOutputs) {
                            if(psObject != null && psObject.ImmediateBaseObject is IResponseData) {
                                //if return class is type of i_response data then process
                                IResponseData responseData = psObject.ImmediateBaseObject as IResponseData;
                                provisioningResult.ReturnData = responseData.GetResponseData();
                                provisioningResult.HasReturnData = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    isFailure = true;
                    provisioningResult.OperationStatus = ProvisioningResponse.StatusCodeType.failure;
                    // An exception replaces any ReturnData gathered before it only through the
                    // status; ReturnData set earlier is kept.
                    provisioningResult.ErrorMessage.Add("Exception at RunPowershellScriptv4 at invoking PowerShell - '" + ex.ToString() + Environment.NewLine + "'");
                }

                // Same per-record formatting as RunPowershellScript: one ErrorMessage entry per
                // record.
                if (powershell.Streams.Error.Count > 0)
                {
                    var errorMessage = new StringBuilder();
                    provisioningResult.OperationStatus = ProvisioningResponse.StatusCodeType.failure;

                    // These are exceptions, thrown from a PowerShell code
                    foreach (var theError in powershell.Streams.Error)
                    {
                        errorMessage.Append(theError.ToString());
                        errorMessage.AppendLine();

                        if (theError.InvocationInfo != null)
                        {
                            errorMessage.Append(theError.InvocationInfo.PositionMessage);
                            errorMessage.AppendLine();
                        }

                        if (theError.CategoryInfo != null)
                        {
                            var culture = CultureInfo.GetCultureInfo("en-us");
                            var categoryMessage = theError.CategoryInfo.GetMessage(culture);
                            errorMessage.AppendFormat("CategoryInfo: {0}", categoryMessage);
                            errorMessage.AppendLine();
                        }

                        if (theError.FullyQualifiedErrorId != null)
                        {
                            errorMessage.AppendFormat("FullyQualifiedErrorId: {0}", theError.FullyQualifiedErrorId);
                            errorMessage.AppendLine();
                        }
                        provisioningResult.ErrorMessage.Add(errorMessage.ToString());
                        errorMessage.Clear();
                    }
                }
                else
                {
                    provisioningResult.OperationStatus = isFailure ? ProvisioningResponse.StatusCodeType.failure : ProvisioningResponse.StatusCodeType.success;
                }
            }

            return provisioningResult;
        }

        //doubles single quotes so the path stays one PowerShell string literal
        private static string EscapeSingleQuotes(string value)
        {
            // Null stays null, and AppendFormat writes it as empty text, which gives "&''".
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
