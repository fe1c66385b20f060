/*
 * Writes a message to the Windows event log named by the Scope constant, under the source name
 * from Constants, creating the source if it does not exist. Every exception is swallowed, so a
 * logging failure, such as lacking the rights to create a source, never reaches the caller.
 */
using System.Diagnostics;
using ConnectorService;

namespace ConnectorService.Workers
{
    internal static class SystemLogWorker
    {
        #region private

        private static string EventLogSourceName
        {
            get
            {
                return Constants.EventLog.EventLogSourceNameConst;
            }
        }
        private static string Scope
        {
            get
            {
                return Constants.EventLog.ScopeConst;
            }
        }

        #endregion

        internal static void AddMessage(string logMessage, EventLogEntryType errorType = EventLogEntryType.Information)
        {
            try
            {
                using (var myLog = new EventLog(Scope))
                {
                    if (!EventLog.SourceExists(EventLogSourceName))
                    {
                        EventLog.CreateEventSource(EventLogSourceName, Scope);
                    }
                    myLog.Source = EventLogSourceName;
                    myLog.WriteEntry(logMessage, errorType);
                }
            }
            catch
            { }
        }
    }
}
