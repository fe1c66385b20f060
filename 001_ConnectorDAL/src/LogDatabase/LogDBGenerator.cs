/*
 * Creates the log database's schema on a fresh connection: an EventTypes lookup table, then a Log
 * table that refers to it by foreign key.
 */
using System;
using System.Data.SqlServerCe;

namespace ConnectorDAL.LogDatabase
{
    public class LogDBGenerator : Common.IDatabaseGenerator
    {
        public void GenerateDatabase(string connectionString)
        {
            // An empty string is rejected as well as null.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString can't be null");
            }

            using (SqlCeConnection conn = new SqlCeConnection(connectionString))
            {
                // One command is reused, each statement run on its own; primary keys are added by
                // ALTER TABLE once their table exists.
                conn.Open();
                using var cmd = new SqlCeCommand(@"CREATE TABLE [EventTypes] ([Id] int IDENTITY (1, 1) NOT NULL, [EventType] nvarchar(255) NOT NULL);", conn);
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [EventTypes] ADD CONSTRAINT [PK_EventTypes] PRIMARY KEY ([Id]);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"CREATE TABLE [Log] ([Id] int IDENTITY (1, 1) NOT NULL, [EventTypeId] int NOT NULL, [EventTime] datetime NOT NULL, [EventSource] nvarchar(255) NULL, [EventData] ntext NULL, [RequestId] nvarchar(255) NULL);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [Log] ADD CONSTRAINT [PK_Log] PRIMARY KEY ([Id]);";
                cmd.ExecuteNonQuery();
                // The foreign key needs both tables and the EventTypes primary key in place, so it
                // must run last; NO ACTION stops deleting an event type still used by a Log row.
                cmd.CommandText = @"ALTER TABLE [Log] ADD CONSTRAINT [FK_Log_EventTypeId_EventTypes_Id] FOREIGN KEY ([EventTypeId]) REFERENCES [EventTypes]([Id]) ON DELETE NO ACTION ON UPDATE NO ACTION;";
                cmd.ExecuteNonQuery();
            }
        }
    }
}
