/*
 * Declares a log entry shape and a named provider that writes such entries.
 */
namespace ConnectorService.Interfaces
{
    public interface ILogMessage
    {
        string Message { get; }
        LogType LogType { get; }
        string EventSource { get; }
        string RequestGUID { get; }
    }
    
    public interface ILogProvider
    {
        string Name { get; }
        /// <summary>
        /// requestGUID is optional and defaults to null.
        /// </summary>
        void WriteLog(string message, LogType type, string eventSourceName, string requestGUID = null);
    }
}
