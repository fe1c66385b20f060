using System;
using System.Data.SqlServerCe;
using System.IO;

namespace ConnectorDAL.Common
{
    public sealed class DBHelper
    {
        private readonly object _lock = new object();

        public static DBHelper Instance { get; } = new DBHelper();

        /// <summary>
        /// Creates the database file and its tables once, even when several contexts ask for it at the same time.
        /// </summary>
        public void CreateDBThreadSave(SqlCeCustomConnectionStringBuilder builder, IDatabaseGenerator generator)
        {
            lock (_lock)
            {
                if (File.Exists(builder.DataSource))
                {
                    return;
                }
                using (var engine = new SqlCeEngine(builder.ConnectionString))
                {
                    engine.CreateDatabase();
                }
                generator.GenerateDatabase(builder.ConnectionString);
            }
        }
    }

    public static class ObjectExtensions
    {
        public static bool IsDbNull(this object value)
        {
            return value == null || value == DBNull.Value;
        }
    }
}
