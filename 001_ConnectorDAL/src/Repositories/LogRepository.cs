/*
 * Writes, prunes and checks the log database through LogContext. Each database operation opens a
 * fresh context and disposes it before returning. The message-level AddLog builds a Log stamped
 * with local time and passes it to AddLog(log, type). That method resolves or creates the named
 * event type, sets the log's EventTypeId and stores the log through AddRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConnectorDAL.Entity;
using ConnectorDAL.LogDatabase;
using ConnectorDAL.LogDatabase.Models;

namespace ConnectorDAL.Repositories
{
    public class LogRepository : ILogRepository
    {
        private string _connectionString;

        public LogRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns false for a null log without touching the database; otherwise returns what
        /// LogContext.Add reports, with no transaction.
        /// </summary>
        public bool AddRecord(Log log)
        {
            if (log == null)
            {
                return false;
            }
            using (var context = new LogContext(_connectionString))
            {
                return context.Add(log, null);
            }
        }

        public bool AddRecord(EventTypes eventType)
        {
            if (eventType == null)
            {
                return false;
            }
            using (var context = new LogContext(_connectionString))
            {
                return context.Add(eventType, null);
            }
        }        

        public bool AddLog(Log log, string autoSaveEventType)
        {
            using (var context = new LogContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@eventType", autoSaveEventType);
                // Looks the event type up by name; FirstOrDefault gives null when no row exists,
                // and the first row when the name appears more than once.
                var eventType = context.Select<EventTypes>("select * from EventTypes where eventType = @eventType", parameters).FirstOrDefault();
                if (eventType == null)
                {
                    eventType = new EventTypes();
                    eventType.EventType = autoSaveEventType;
                    // AddRecord opens its own context for this insert, separate from the context
                    // used for the lookup above.
                    AddRecord(eventType);
                }
                log.EventTypeId = eventType.Id;
                
                return AddRecord(log);
            }
        }
        

        /// <summary>
        /// Remove records
        /// </summary>
        public bool RemoveRecords(DateTime toDateTime)
        {
            using (var context = new LogContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@dateTime", toDateTime);
                // Deletes every log at or before the cut-off. A false result only means that no
                // row matched.
                return context.ExecuteNonQuery(@"DELETE [Log] WHERE EventTime <= @dateTime", parameters) > 0;
            }
        }


        public void TestConnection()
        {
            using (var context = new LogContext(_connectionString))
            {                
                // The result is discarded: success means EventTypes could be read, and any failure
                // propagates as an exception.
                context.Select<EventTypes>("select * from EventTypes;", null);
            }
        }

        public bool AddLog(string message, string eventType, string eventSourceName, string requestGUID)
        {
            var log = new Log();
            log.EventData = message;            
            // Local time from DateTime.Now, which is what RemoveRecords cut-offs are compared
            // against.
            log.EventTime = DateTime.Now;                        
            log.EventSource = eventSourceName;            
            log.RequestId = requestGUID;
            return AddLog(log, eventType);
        }
    }
}
