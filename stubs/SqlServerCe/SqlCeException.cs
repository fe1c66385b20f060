// Stand-in for SQL Server Compact's errors (System.Data.SqlServerCe), see SqlCeConnection.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeError
    {
        internal SqlCeError(string message, int nativeError)
        {
            Message = message;
            NativeError = nativeError;
        }

        public string Message { get; }
        public int NativeError { get; }
    }

    public sealed class SqlCeErrorCollection : IEnumerable
    {
        private readonly List<SqlCeError> _errors = new List<SqlCeError>();

        /// <summary>
        /// This stub's collection holds exactly one error; in SQL Server Compact one exception's
        /// collection can hold several.
        /// </summary>
        internal SqlCeErrorCollection(SqlCeError error)
        {
            _errors.Add(error);
        }

        public int Count => _errors.Count;

        public SqlCeError this[int index] => _errors[index];

        public IEnumerator GetEnumerator() => _errors.GetEnumerator();
    }

    public sealed class SqlCeException : DbException
    {
        internal SqlCeException(SqlCeError error, Exception innerException = null) : base(error.Message, innerException)
        {
            Errors = new SqlCeErrorCollection(error);
        }

        public SqlCeErrorCollection Errors { get; }
    }
}
