// Stand-in for SQL Server Compact (System.Data.SqlServerCe), a Windows-native engine that can't be had
// under Mono. It keeps each database in a SQLite file through Mono.Data.Sqlite and translates the SQL CE
// dialect that the project's SQL uses (see SqlCeCommand.cs). "Max Database Size" (MB, default 256) is
// enforced, and a write past it fails with SqlCeException whose error has NativeError 25104.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal const int SSCE_M_DATABASETOOBIG = 25104;
        private const int PageSize = 4096;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            DataSource = (string)builder["Data Source"];
            MaxDatabaseSizeMB = builder.ContainsKey("Max Database Size") ? Convert.ToInt32(builder["Max Database Size"]) : 256;
            Inner = new SqliteConnection("Data Source=" + DataSource);
        }

        public string ConnectionString { get; }
        internal string DataSource { get; }
        internal int MaxDatabaseSizeMB { get; }
        internal SqliteConnection Inner { get; }

        public void Open()
        {
            Inner.Open();
            using (var pragma = Inner.CreateCommand())
            {
                pragma.CommandText = $"PRAGMA page_size = {PageSize}; PRAGMA foreign_keys = ON; PRAGMA busy_timeout = 30000; " +
                    $"PRAGMA max_page_count = {(long)MaxDatabaseSizeMB * 1024 * 1024 / PageSize};";
                pragma.ExecuteNonQuery();
            }
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Inner.BeginTransaction());
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public sealed class SqlCeTransaction : IDisposable
    {
        internal SqlCeTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }

        public void Commit() => Inner.Commit();

        public void Rollback()
        {
            try
            {
                Inner.Rollback();
            }
            catch (SqliteException ex) when (ex.Message.Contains("no transaction is active"))
            {
                // SQLite has already rolled the transaction back itself, as it does when the database is full.
            }
        }

        public void Dispose() => Inner.Dispose();
    }

    public sealed class SqlCeEngine : IDisposable
    {
        private readonly SqlCeConnection _connection;

        public SqlCeEngine(string connectionString)
        {
            _connection = new SqlCeConnection(connectionString);
        }

        public void CreateDatabase()
        {
            if (File.Exists(_connection.DataSource))
            {
                throw new SqlCeException(new SqlCeError("The database file already exists.", 25114));
            }
            _connection.Open();
            _connection.Close();
        }

        public void Dispose() => _connection.Dispose();
    }
}
