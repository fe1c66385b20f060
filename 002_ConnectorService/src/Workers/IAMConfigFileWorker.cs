/*
 * Exposes named settings from the ConfigFileWorker as typed properties. Each property calls
 * GetValue on every read, and nothing is kept here. Boolean settings count as true only for "true"
 * in any case or "1" after trimming, and anything else is false. RequestExecutionType uses the
 * same test, but a missing or blank value means Immediate rather than false.
 */
using ConnectorConfigurator.Workers;
using ConnectorService.Enums;
using ConnectorService.Interfaces;
using System;

namespace ConnectorService.Workers
{
    public class IAMConfigFileWorker : IConfigFileWorker
    {
        ConfigFileWorker _configWorker;

        public IAMConfigFileWorker(ConfigFileWorker configWorker)
        {
            _configWorker = configWorker;
        }

        //getting path for service respond config script
        public string GetServiceResponseCongifScriptPath()
        {
            return _configWorker.GetValue("ServiceResponseCallbackScriptPath");
        }

        public bool IsDebugMode
        {
            get
            {
                return GetBoolValue("SaveDebugLogEnabled");
            }
        }

        public bool EnableDashboard
        {
            get
            {
                return GetBoolValue("EnableDashboard");
            }
        }

        public RequestExecutionTypes RequestExecutionType
        {
            get
            {
                // Examples: "" gives Immediate, " TRUE " gives Immediate, and "yes" or "0" gives
                // ThroughWorkflow.
                string value = _configWorker.GetValue("IsExecutedImmediate");

                if (string.IsNullOrWhiteSpace(value))
                {
                    return RequestExecutionTypes.Immediate;
                }

                // Trimming lets values with surrounding spaces, such as " 1 ", still match.
                value = value.Trim();
                if (value.Equals("true", StringComparison.InvariantCultureIgnoreCase) || value.Equals("1", StringComparison.InvariantCultureIgnoreCase)) {
                    return RequestExecutionTypes.Immediate;
                }

                return RequestExecutionTypes.ThroughWorkflow;
            }
        }

        public string PowershellScriptPath
        {
            get {
                return _configWorker.GetValue("ProvisioningScriptPath");
            }
        }

        public string ResponseQuery {
            get {
                return _configWorker.GetValue("RabbitMQResponseQueryName");
            }
        }

        /// <summary>
        /// Shared by IsDebugMode and EnableDashboard. Null or whitespace gives false, and "True" or
        /// "1" gives true.
        /// </summary>
        private bool GetBoolValue(string key)
        {
            string value = _configWorker.GetValue(key);

            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            value = value.Trim();
            if (value.Equals("true", StringComparison.InvariantCultureIgnoreCase) || value.Equals("1", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }
    }
}
