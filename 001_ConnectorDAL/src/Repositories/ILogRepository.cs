/*
 * Writes, prunes and checks the log database; DatabaseLogProvider calls the string overload of
 * AddLog with the LogType name.
 */
using System;
using ConnectorDAL.LogDatabase.Models;

namespace ConnectorDAL.Repositories
{
    public interface ILogRepository
    {
        bool AddRecord(Log log);
        bool AddRecord(EventTypes eventType);
        bool AddLog(Log log, string autoSaveEventType);
        bool AddLog(string message, string eventType, string eventSourceName, string requestGUID);
        bool RemoveRecords(DateTime toDateTime);
        void TestConnection();
    }
}
