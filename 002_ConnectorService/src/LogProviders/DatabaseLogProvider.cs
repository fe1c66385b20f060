/*
 * Connects the service's logging to the log repository, so every entry written through this
 * provider becomes a database record.
 */
using ConnectorDAL.Repositories;
using ConnectorService.Interfaces;

namespace ConnectorService.LogProviders
{
    /// <summary>
    /// Writes log entries to the log database (DBLogConnectionString).
    /// </summary>
    public class DatabaseLogProvider : IDebugLogProvider
    {
        private readonly ILogRepository _logRepository;

        public DatabaseLogProvider(ILogRepository logRepository)
        {
            _logRepository = logRepository;
        }

        public string Name => "DatabaseLogProvider";

        public void WriteLog(string message, LogType type, string eventSourceName, string requestGUID = null)
        {
            // The enum's name is passed as the event type, so LogType.Error gives "Error";
            // AddLog's bool result is not used.
            _logRepository.AddLog(message, type.ToString(), eventSourceName, requestGUID);
        }
    }
}
