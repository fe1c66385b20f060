/*
 * Runs parameterized SQL on a SQL Server Compact connection that the caller supplies. InsertQuery
 * turns a QueryDataInfo into one INSERT of its columns. SelectQuery reads result rows back as
 * QueryDataInfo lists of name/value columns, or runs scalar and non-query statements. Neither
 * class opens or closes the connection, so the caller must open it first and keep it open while
 * queries run.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;

namespace ConnectorDAL
{
    public class InsertQuery
    {
        private readonly SqlCeConnection _connection;

        public InsertQuery(SqlCeConnection connection)
        {
            _connection = connection;
        }

        public int Insert(QueryDataInfo queryData, SqlCeTransaction transaction)
        {
            // Each column name is used both as a bracketed column and as a parameter name. For
            // example, columns EventTime and EventData give ([EventTime], [EventData]) VALUES
            // (@EventTime, @EventData). Table and column names go into the SQL text; only the
            // values are parameters.
            string columns = string.Join(", ", queryData.Columns.Select(c => "[" + c.Name + "]"));
            string values = string.Join(", ", queryData.Columns.Select(c => "@" + c.Name));
            using (var command = new SqlCeCommand($"INSERT INTO [{queryData.TableName}] ({columns}) VALUES ({values})", _connection))
            {
                command.Transaction = transaction;
                foreach (Column column in queryData.Columns)
                {
                    command.Parameters.AddWithValue("@" + column.Name, column.Value);
                }
                // Returns the number of rows affected, not the new identity value; a null
                // transaction runs the insert outside any transaction.
                return command.ExecuteNonQuery();
            }
        }
    }

    public class SelectQuery
    {
        private readonly SqlCeConnection _connection;

        public SelectQuery(SqlCeConnection connection)
        {
            _connection = connection;
        }

        public IEnumerable<QueryDataInfo> Select(string query, Dictionary<string, object> parameters)
        {
            var rows = new List<QueryDataInfo>();
            // Select always runs without a transaction; every row is read into the list before the
            // reader is disposed.
            using (var command = CreateCommand(query, parameters, null))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new QueryDataInfo();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Database NULLs arrive here as DBNull.Value, which UpdateData later maps
                        // to null.
                        row.Columns.Add(new Column(reader.GetName(i), reader.GetValue(i)));
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        public object ExecuteScalar(string query, Dictionary<string, object> parameters, SqlCeTransaction transaction)
        {
            using (var command = CreateCommand(query, parameters, transaction))
            {
                return command.ExecuteScalar();
            }
        }

        public int ExecuteNonQuery(string query, Dictionary<string, object> parameters)
        {
            using (var command = CreateCommand(query, parameters, null))
            {
                return command.ExecuteNonQuery();
            }
        }

        private SqlCeCommand CreateCommand(string query, Dictionary<string, object> parameters, SqlCeTransaction transaction)
        {
            var command = new SqlCeCommand(query, _connection) { Transaction = transaction };
            // A null dictionary is treated as no parameters.
            foreach (var parameter in parameters ?? new Dictionary<string, object>())
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }
            return command;
        }
    }
}
