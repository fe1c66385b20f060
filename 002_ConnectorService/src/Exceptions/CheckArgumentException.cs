/*
 * Exception whose two constructors pass a message, and optionally an inner exception, straight to
 * the base Exception.
 */
using System;

namespace ConnectorService.Exceptions
{
    public class CheckArgumentException : Exception
    {
        public CheckArgumentException(string message)
                    : base(message)
        { }

        public CheckArgumentException(string message, Exception exception)
                    : base(message, exception)
        { }
    }
}
