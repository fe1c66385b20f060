/*
 * Carries the outcome of one send. Success tells whether the service call completed, the service
 * fields copy its reply, and Error holds the exception when the call did not complete.
 */
using System;

namespace IAMResponder
{
    public class Response
    {
        public Response(bool success)
        {
            this.Success = success;
        }

        public Response(bool success, ResponseStatus responseStatus, int responseErrorCode, bool errorCodeSpecified, string errorText, object responseValue)
            :this(success)
        {
            this.ResponseStatus = responseStatus;
            this.ResponseErrorCode = responseErrorCode;
            this.ResponseErrorCodeSpecified = errorCodeSpecified;
            this.ResponseErrorText = errorText;
            this.ResponseValue = responseValue;
        }

        /// <summary>
        /// Failure form: only Success and Error are set, so the service fields keep their defaults.
        /// </summary>
        public Response(bool success, Exception ex)
            : this(success)
        {
            this.Error = ex;
        }

        public object ResponseValue { get; private set; }

        public string ResponseErrorText { get; private set; }

        /// <summary>
        /// Copies the reply's specified flag; ResponseErrorCode carries a service value only when
        /// this is true.
        /// </summary>
        public bool ResponseErrorCodeSpecified { get; private set; }

        public int ResponseErrorCode { get; private set; }

        public ResponseStatus ResponseStatus { get; private set; }

        public bool Success { get; private set; }

        public Exception Error { get; private set; }
    }
}
