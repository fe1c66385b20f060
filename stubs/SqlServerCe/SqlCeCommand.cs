// Stand-in for SQL Server Compact's command (System.Data.SqlServerCe), see SqlCeConnection.cs. It runs
// the project's SQL on SQLite, translating the SQL CE dialect that it uses:
// - a column "int IDENTITY (1, 1)" becomes the table's auto-increment key, so a later
//   "ALTER TABLE ... ADD CONSTRAINT ... PRIMARY KEY" is already met;
// - "ALTER TABLE [T] ADD CONSTRAINT ... FOREIGN KEY ..." rebuilds the still-empty table T from its
//   sqlite_master text with the constraint added;
// - "DELETE [T] WHERE" gets its FROM;
// - "SELECT @@IDENTITY" answers the last inserted key as a decimal.
using System;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection _inner;

        internal SqlCeParameterCollection(SqliteParameterCollection inner)
        {
            _inner = inner;
        }

        public void AddWithValue(string parameterName, object value)
        {
            _inner.Add(new SqliteParameter(parameterName, value ?? DBNull.Value));
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        private static readonly Regex Identity = new Regex(@"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex PrimaryKey = new Regex(@"^\s*ALTER\s+TABLE\s+\S+\s+ADD\s+CONSTRAINT\s+\S+?\s*PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
        private static readonly Regex ForeignKey = new Regex(@"^\s*ALTER\s+TABLE\s+\[?(\w+)\]?\s+ADD\s+(CONSTRAINT\s+.*?FOREIGN\s+KEY.*?);?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)", RegexOptions.IgnoreCase);
        private static readonly Regex LastIdentity = new Regex(@"^\s*SELECT\s+@@IDENTITY\s*;?\s*$", RegexOptions.IgnoreCase);

        private readonly SqliteCommand _inner;
        private readonly SqlCeConnection _connection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            _connection = connection;
            _inner = new SqliteCommand(connection.Inner);
            CommandText = commandText;
            Parameters = new SqlCeParameterCollection(_inner.Parameters);
        }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters { get; }

        public SqlCeTransaction Transaction
        {
            set { _inner.Transaction = value?.Inner; }
        }

        public int ExecuteNonQuery()
        {
            if (PrimaryKey.IsMatch(CommandText))
            {
                return 0;
            }
            Match foreignKey = ForeignKey.Match(CommandText);
            if (foreignKey.Success)
            {
                return Run(() => AddForeignKey(foreignKey.Groups[1].Value, foreignKey.Groups[2].Value));
            }
            return Run(() => Prepare(DeleteWithoutFrom.Replace(CommandText, "DELETE FROM ")).ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            if (LastIdentity.IsMatch(CommandText))
            {
                return Run(() => (object)Convert.ToDecimal(Prepare("SELECT last_insert_rowid()").ExecuteScalar()));
            }
            return Run(() => Prepare(CommandText).ExecuteScalar());
        }

        public DbDataReader ExecuteReader()
        {
            // The reader comes from SQLite and is typed as DbDataReader, where SQL Server Compact
            // returns a SqlCeDataReader.
            return Run(() => Prepare(CommandText).ExecuteReader());
        }

        private SqliteCommand Prepare(string sql)
        {
            _inner.CommandText = Identity.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
            return _inner;
        }

        private int AddForeignKey(string table, string constraint)
        {
            SqliteCommand select = Prepare("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @table");
            select.Parameters.Add(new SqliteParameter("@table", table));
            string createSql = (string)select.ExecuteScalar();
            select.Parameters.Clear();
            string rebuilt = createSql.Substring(0, createSql.LastIndexOf(')')) + ", " + constraint + ")";
            Prepare($"DROP TABLE [{table}]; {rebuilt};").ExecuteNonQuery();
            return 0;
        }

        private T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException ex)
            {
                // Only a full database maps to SQL CE's native error number; any other failure
                // carries SQLite's own error code as NativeError, a number that SQL Server Compact
                // would not report.
                int nativeError = ex.ErrorCode == SQLiteErrorCode.Full ? SqlCeConnection.SSCE_M_DATABASETOOBIG : (int)ex.ErrorCode;
                throw new SqlCeException(new SqlCeError(ex.Message, nativeError), ex);
            }
        }

        public void Dispose() => _inner.Dispose();
    }
}
