/*
 * Fans each log call out to the injected providers. Production calls go to every production
 * provider. Debug calls go to the debug providers only when the configuration reports debug mode.
 * Every write to a provider passes through one helper that catches that provider's exception and
 * records it in the system event log instead. As a result, one failing provider never stops the
 * others and never reaches the caller.
 */
using System;
using System.Collections.Generic;
using ConnectorService.Interfaces;
using ConnectorService.Workers;
using System.Diagnostics;
using ConnectorService.Entities;
using ConnectorService.Exceptions;


namespace ConnectorService.Managers
{
    public class LogManager : ILogManager
    {
        private IEnumerable<ILogProvider> _productionProviders;
        private IEnumerable<IDebugLogProvider> _debugProviders;
        private IConfigFileWorker _configWorker;
                

        /// <summary>
        /// All three dependencies are required, and a null argument throws ArgumentNullException,
        /// so the log methods can loop over the provider collections without null checks.
        /// </summary>
        public LogManager(IEnumerable<ILogProvider> productionProviders, 
                          IEnumerable<IDebugLogProvider> debugLogProviders, 
                          IConfigFileWorker configWorker)
        {
            _productionProviders = productionProviders ?? throw new ArgumentNullException("logProviders can not be null in LogManager constructor");
            _debugProviders = debugLogProviders ?? throw new ArgumentNullException("debugLogProviders can not be null in LogManager constructor");
            _configWorker = configWorker ?? throw new ArgumentNullException("configWorker can not be null in LogManager constructor");
        }  
        
        public void WriteCompleteLog(string message, LogType logType, string eventSource, string requestGUID = null)
        {
            foreach (var logger in _productionProviders)
            {
                WriteLogToProvider(message, logType, logger, eventSource, requestGUID);
            }
        }

        /// <summary>
        /// Static because it needs only its arguments. The provider's Name prefixes the event-log
        /// entry so a failure can be traced to the provider that raised it.
        /// </summary>
        static private void WriteLogToProvider(string message, 
                                               LogType logType, 
                                               ILogProvider provider, 
                                               string eventSource, 
                                               string requestGUID = null)
        {
            try
            {
                provider.WriteLog(message, logType, eventSource, requestGUID);
            }
            catch (Exception e)
            {                               
                SystemLogWorker.AddMessage(String.Format("{0}: {1}", provider.Name, e.ToString()), EventLogEntryType.Error);
            }
        }
        
        /// <summary>
        /// The debug-mode flag is read on every call, so a change reported by the config worker
        /// takes effect without rebuilding the manager. When the flag is off, nothing is written.
        /// </summary>
        public void WriteDebugLog(string message, LogType logType, string eventSource, string requestGUID = null)
        {
            if (!_configWorker.IsDebugMode)
            { return; }
            foreach (var logger in _debugProviders)
            {
                WriteLogToProvider(message, logType, logger, eventSource, requestGUID);
            }
        }

        /// <summary>
        /// Unpacks the message object into the four-argument overload, so it goes through the same
        /// debug-mode check.
        /// </summary>
        public void WriteDebugLog(ILogMessage logMessage)
        {
            WriteDebugLog(logMessage.Message, logMessage.LogType, logMessage.EventSource, logMessage.RequestGUID);
        }

        public void WriteProductionLog(string message, LogType logType, string eventSource, string requestGUID = null)
        {
            foreach (var logger in _productionProviders)
            {
                WriteLogToProvider(message, logType, logger, eventSource, requestGUID);
            }
        }
    }
}
