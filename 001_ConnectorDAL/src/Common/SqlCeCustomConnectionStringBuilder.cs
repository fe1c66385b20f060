/*
 * Parses a connection string so that its Data Source, the database file's path, can be read on its
 * own.
 */
using System.Data.Common;

namespace ConnectorDAL.Common
{
    public class SqlCeCustomConnectionStringBuilder
    {
        private readonly DbConnectionStringBuilder _builder;

        public SqlCeCustomConnectionStringBuilder(string connectionString)
        {
            _builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
        }

        /// <summary>
        /// Null when the string has no Data Source key.
        /// </summary>
        public string DataSource => _builder.ContainsKey("Data Source") ? (string)_builder["Data Source"] : null;

        public string ConnectionString => _builder.ConnectionString;
    }
}
