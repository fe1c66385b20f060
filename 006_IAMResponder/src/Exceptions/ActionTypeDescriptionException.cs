/*
 * Exception raised when an ActionType cannot be matched to its ActionNameAttribute text.
 */
using System;

namespace IAMResponder.Exceptions
{
    public class ActionTypeDescriptionException : Exception
    {
        public ActionTypeDescriptionException(string message) : base(message)
        {
        }
    }
}
