// Stand-in for Windows PowerShell's error types (System.Management.Automation), see Cmdlet.cs.
using System;
using System.Globalization;

namespace System.Management.Automation
{
    /// <summary>
    /// Only four of PowerShell's error categories exist here; the real enum has many more, such as
    /// ObjectNotFound and PermissionDenied.
    /// </summary>
    public enum ErrorCategory
    {
        NotSpecified, InvalidArgument, InvalidOperation, InvalidResult
    }

    public class ErrorCategoryInfo
    {
        private readonly ErrorRecord _record;

        internal ErrorCategoryInfo(ErrorRecord record)
        {
            _record = record;
        }

        public ErrorCategory Category => _record.Category;

        public string GetMessage(CultureInfo uiCultureInfo)
        {
            var target = _record.TargetObject;
            return $"{Category}: ({target}:{target?.GetType().Name}) [], {_record.Exception?.GetType().Name}";
        }
    }

    public class InvocationInfo
    {
        public string PositionMessage { get; internal set; }
    }

    public class ErrorRecord
    {
        public ErrorRecord(Exception exception, string errorId, ErrorCategory errorCategory, object targetObject)
        {
            Exception = exception;
            FullyQualifiedErrorId = errorId;
            Category = errorCategory;
            TargetObject = targetObject;
            CategoryInfo = new ErrorCategoryInfo(this);
        }

        public Exception Exception { get; }
        public string FullyQualifiedErrorId { get; }
        internal ErrorCategory Category { get; }
        public object TargetObject { get; }
        public ErrorCategoryInfo CategoryInfo { get; }
        public InvocationInfo InvocationInfo { get; internal set; }

        public override string ToString() => Exception?.Message ?? FullyQualifiedErrorId;
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class CmdletInvocationException : RuntimeException
    {
        public CmdletInvocationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
