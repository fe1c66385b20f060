/*
 * Logging contract with complete, debug and production methods. The request GUID is optional, and
 * debug logging also accepts a prebuilt ILogMessage.
 */
namespace ConnectorService.Interfaces
{
    /// <summary>
    /// Log connector related information, messages, errors and event codes
    /// </summary>
    public interface ILogManager
    {
        void WriteCompleteLog(string message, LogType logType, string eventSource, string requestGUID = null);

        void WriteDebugLog(string message, LogType logType, string eventSource, string requestGUID = null);
        void WriteDebugLog(ILogMessage logMessage);
        void WriteProductionLog(string message, LogType logType, string eventSource, string requestGUID = null);
    }
}
