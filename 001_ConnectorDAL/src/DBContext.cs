/*
 * Wraps one SQL Server Compact database file behind a base class that creates the file when it is
 * missing. It then lazily opens a single connection that every insert, select, scalar and
 * non-query call shares, along with any transaction it begins. Inserts map an entity to column
 * data, and when the entity has an identity column, the generated key is read back on the same
 * connection and written into the entity. Select results are mapped row by row onto new instances
 * of the requested type. Errors from inserts, scalars and non-queries pass through one handler
 * that turns a database-too-big error into DataBaseMemorySizeException and rethrows anything else.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ConnectorDAL.Common;
using ConnectorDAL.Entity;
using System.Data.SqlServerCe;

namespace ConnectorDAL {
    public abstract class DBContext : IDisposable {
        //container 25104
        //https://msdn.microsoft.com/en-us/library/system.data.sqlserverce.sqlceerror.nativeerror(v=vs.110).aspx
        const int SSCE_M_DATABASETOOBIG = 25104;
        SqlCeConnection  _connection;
        SqlCeCustomConnectionStringBuilder _builder;

        /// <summary>
        /// Opens the connection on first use and returns that same instance afterwards, so all
        /// queries and transactions from one context run on one connection; nothing here reopens it
        /// once Dispose has closed it.
        /// </summary>
        SqlCeConnection Connection {
            get {
                if (_connection == null) {
                    _connection = new SqlCeConnection(_builder.ConnectionString);
                    _connection.Open();
                }
                return _connection;
            }
        }

        public DBContext(string connectionString, IDatabaseGenerator dbGenerator) {
            if (string.IsNullOrEmpty(connectionString)) {
                throw new ArgumentNullException("path can't be  null or empty");
            }
            if (dbGenerator == null) {
                throw new ArgumentNullException("dbGenerator can't be  null");
            }

            _builder = new SqlCeCustomConnectionStringBuilder(connectionString);
            // Only a missing file triggers creation; an existing file at DataSource is used as it
            // is.
            if (!File.Exists(_builder.DataSource)) {
                DBHelper.Instance.CreateDBThreadSave(_builder, dbGenerator);
            }
        }

        protected virtual InsertQuery CerateInsertQuery() {
            return new InsertQuery(Connection);
        }

        protected virtual SelectQuery CreateSelectQuery() {
            return new SelectQuery(Connection);
        }

        /// <summary>
        /// Add entity to data base
        /// </summary>
        /// <typeparam name="T">Table entity type</typeparam>
        /// <param name="entity">entity object</param>
        /// <param name="transaction"></param>
		public bool Add<T>(T entity, SqlCeTransaction transaction = null) where T : new() {
            try {
                var queryData = QueryDataInfo.GetDataInfo(entity);
                int result = CerateInsertQuery().Insert(queryData, transaction);
                
                // @@IDENTITY is read on the same connection and transaction right after the insert
                // so that it returns the key this insert generated; it arrives boxed as a decimal,
                // e.g. 42m, which is unboxed, narrowed to int 42 and written to the entity's
                // identity property, and a value outside the int range throws OverflowException.
                if (queryData.HasIdentity) {
                    var identValue = CreateSelectQuery().ExecuteScalar("SELECT @@IDENTITY", null, transaction);
                    if (!identValue.IsDbNull()) {
                        var intIdentValue = (int)(decimal)identValue;
                        var identColumn = new Column(queryData.IdentityName, intIdentValue);
                        QueryDataInfo.UpdateData(new[] { identColumn }, entity);
                    }
                }
                // Success means the insert reported at least one affected row.
                return result > 0;
            }
            catch (SqlCeException exception) {
                HandleDataBaseException(exception);
                // we have to throw exception erther way
                throw exception;
            }
        }

        /// <summary>
        /// Never returns normally: it throws DataBaseMemorySizeException with the first matching
        /// error's message when any error carries the size code, and otherwise rethrows the
        /// original exception.
        /// </summary>
        static void HandleDataBaseException(SqlCeException exception) {
            var sizeException = exception.Errors
                                        .OfType<SqlCeError>()
                                        .FirstOrDefault(error => error.NativeError == SSCE_M_DATABASETOOBIG);

            if (sizeException != null) {
                throw new DataBaseMemorySizeException(sizeException.Message);
            }
			throw exception;
        }

        /// <summary>
        /// Create sql command and execute Sql select query.
        /// </summary>
        /// <typeparam name="T">Table entity type</typeparam>
        /// <param name="query">Sql select query</param>
        /// <param name="param">Parameters for sql command</param>
        /// <returns>collection of T</returns>
		public IEnumerable<T> Select<T>(string query, Dictionary<string, object> param = null) where T : new() {
            // The whole result is mapped into a list before returning, so no rows gives an empty
            // list; a SqlCeException here is not passed through the size-error handler.
            var arrayResult = new List<T>();
            var result = CreateSelectQuery().Select(query, param);

            foreach (var queryData in result) {
                var tempObject = new T();
                QueryDataInfo.UpdateData(queryData.Columns, tempObject);
                arrayResult.Add(tempObject);
            }
            return arrayResult;
        }

        /// <summary>
        /// Create sql command and execute Sql select query that returns single value.
        /// </summary>
        /// <param name="query">Sql select query</param>
        /// <param name="param">Parameters for sql command</param>
        /// <returns>Query result</returns>
		public object ExecuteScalar(string query, Dictionary<string, object> param = null) {
            try {
                var select = CreateSelectQuery();
                return select.ExecuteScalar(query, param, null);
            }
			catch (SqlCeException  exception) {
                HandleDataBaseException(exception);
                // we have to throw exception erther way
                throw exception;
            }
        }

        /// <summary>
        /// Execute general shape sql command which doesn't require Select options
        /// </summary>
        /// <param name="query">Sql query</param>
        /// <param name="param">Sql command parameters</param>
        /// <returns>Rows count affected by command or -1 if command is not Update, Delete or Insert</returns>
		public int ExecuteNonQuery(string query, Dictionary<string, object> param = null) {
            try {
                var select = CreateSelectQuery();
                return select.ExecuteNonQuery(query, param);
            }
			catch (SqlCeException exception) {
                HandleDataBaseException(exception);
                // we have to throw exception erther way
                throw exception;
            }
        }

        /// <summary>
        /// Create transaction for Sql command
        /// </summary>
        /// <returns>Transaction instance</returns>
        internal SqlCeTransaction CreateTransaction() {
            // The transaction belongs to the shared connection, so passing it to Add keeps both
            // the insert and its identity read inside it.
            return Connection.BeginTransaction();
        }

        #region IDisposable member
        ~DBContext() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose closes the connection; the finalizer path does nothing, and a
        /// context that never opened a connection has nothing to close.
        /// </summary>
        void Dispose(bool disposing) {
            if (disposing) {
                _connection?.Close();
            }
        }
        #endregion


    }
}
