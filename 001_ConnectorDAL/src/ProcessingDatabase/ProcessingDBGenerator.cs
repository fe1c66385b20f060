/*
 * Builds the processing schema in a SQL Server Compact database and seeds its lookup tables.
 * GenerateDatabase validates the connection string and then calls CreateTables. CreateTables runs
 * a fixed sequence of DDL through one reused command. It then inserts one Statuses row per
 * StatusTypes name and one upper-case RequestSourceTypes row per RequestSourceTypes name. The
 * repositories later find these rows by name, so the seeded text must match the keys they look up.
 */
using System;
using System.Data.SqlServerCe;

namespace ConnectorDAL.ProcessingDatabase
{
    public class ProcessingDBGenerator : Common.IDatabaseGenerator
    {
        public void GenerateDatabase(string connectionString)
        {
            // Rejects both null and empty strings before any connection is opened.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException("connectionString can't be null");
            }

            CreateTables(connectionString);
        }


        private void CreateTables(string connectionString)
        {
            string requestStatusesTable = @"CREATE TABLE [Statuses] ([Id] int IDENTITY (1, 1) NOT NULL, [StatusName] nvarchar(100) NOT NULL);";
            string requestTable = @"CREATE TABLE [Requests] ([Id] int IDENTITY (1, 1) NOT NULL, [RequestId] nvarchar(255) NOT NULL, [ResponseAddress] nvarchar(255) NULL, [RequestTime] datetime NOT NULL, [StatusId] int NOT NULL, [RequestSourceId] int NOT NULL);";
            string provisioningItemTable = @"CREATE TABLE [ProvisioningTargets] ([Id] int IDENTITY (1, 1) NOT NULL, [RequestId] int NOT NULL, [RequestData] ntext NOT NULL, [ResponseData] ntext NULL, [StatusId] int NOT NULL);";
            string sourceTable = @"CREATE TABLE [RequestSourceTypes] ([Id] int IDENTITY (1, 1) NOT NULL, [RequestSourceName] nvarchar(255) NOT NULL);";

            // The steps run in an order that gives each referenced table its primary key before a
            // foreign key points at it: lookup tables first, then Requests, then
            // ProvisioningTargets.
            using (SqlCeConnection conn = new SqlCeConnection(connectionString))
            {
                conn.Open();
                // One command serves every statement on the open connection; only its CommandText
                // changes between statements.
                using var cmd = new SqlCeCommand(requestStatusesTable, conn);
                cmd.ExecuteNonQuery();
                cmd.CommandText = sourceTable;
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [RequestSourceTypes] ADD CONSTRAINT [PK_RequestSourceTypes] PRIMARY KEY ([Id]);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [Statuses] ADD CONSTRAINT [PK_Statuses] PRIMARY KEY ([Id]);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = requestTable;
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [Requests] ADD CONSTRAINT [PK_Requests] PRIMARY KEY ([Id]);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [Requests] ADD CONSTRAINT [FK_Request_StatusId_Statuses_Id]FOREIGN KEY ([StatusId]) REFERENCES [Statuses]([Id]) ON DELETE NO ACTION ON UPDATE NO ACTION;";
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [Requests] ADD CONSTRAINT [FK_RequestSourceName_Id]FOREIGN KEY ([RequestSourceId]) REFERENCES [RequestSourceTypes]([Id]) ON DELETE NO ACTION ON UPDATE NO ACTION;";
                cmd.ExecuteNonQuery();
                cmd.CommandText = provisioningItemTable;
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [ProvisioningTargets] ADD CONSTRAINT [PK_ProvisioningTargets] PRIMARY KEY ([Id]);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = @"ALTER TABLE [ProvisioningTargets] ADD CONSTRAINT [FK_ProvisionTargets_StatusId_Statuses_Id] FOREIGN KEY ([StatusId]) REFERENCES [Statuses]([Id]) ON DELETE NO ACTION ON UPDATE NO ACTION;";
                cmd.ExecuteNonQuery();
                // Cascade on this key means that deleting a Requests row also deletes its
                // ProvisioningTargets rows. The status keys use NO ACTION, so a status that rows
                // still reference cannot be deleted.
                cmd.CommandText = @"ALTER TABLE [ProvisioningTargets] ADD CONSTRAINT [FK_ProvisionTargets_RequestId_Requests_Id] FOREIGN KEY ([RequestId]) REFERENCES [Requests]([Id]) ON DELETE CASCADE ON UPDATE CASCADE;";
                cmd.ExecuteNonQuery();                
                // Because the column is IDENTITY (1, 1), the Statuses Ids run 1, 2, 3 and so on in
                // the order Enum.GetNames returns the names. GetStatusByName later matches on this
                // exact name text.
                var statusesArray = Enum.GetNames(typeof(Entity.StatusTypes));
                foreach (var status in statusesArray)
                {
                    cmd.CommandText = @"INSERT INTO [Statuses] ([StatusName]) VALUES (" + "'" + status + "')";
                    cmd.ExecuteNonQuery();
                }

                var sourceTypes = Enum.GetNames(typeof(Entity.RequestSourceTypes));
                foreach (var source in sourceTypes)
                {
                    // Stored in upper case; AddRequestCmdl upper-cases its SourceType before the
                    // lookup so the exact match succeeds.
                    var tempsource = source.ToUpper();
                    cmd.CommandText = @"INSERT INTO [RequestSourceTypes] ([RequestSourceName]) VALUES (" + "'" + tempsource + "')";
                    cmd.ExecuteNonQuery();
                }
                
            }
        }
    }
}
