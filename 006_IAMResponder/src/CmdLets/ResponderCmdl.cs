/*
 * PowerShell cmdlet that builds a connector response log and sends it through an IResponder. Bound
 * parameters fill private fields. ProcessRecord then makes a Responder from the response URL if
 * none was injected, and fills a log with the action, result message and request id. It adds one
 * child log per ChildLogs hashtable, calls Send, and writes either the Response or an error record
 * built by GetStatus.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Collections;
using IAMResponder.Interrfaces;

namespace IAMResponder.CmdLets
{
    [Cmdlet(VerbsCommon.Send, "Connector35Response")]
    public class ResponderCmdl : PSCmdlet
    {
        /// <summary>
        /// Set by the one-argument constructor; if still null at ProcessRecord, a Responder for the
        /// response URL is created here and reused for later records.
        /// </summary>
        protected IResponder _responder;

        public ResponderCmdl(IResponder responder)
        {
            _responder = responder;
        }

        public ResponderCmdl()
        {
            _responder = null;
        }

        private Uri responseUrl;
        [Parameter(Mandatory = true)]
        public String ResponseUrl
        {
            get { return responseUrl.AbsoluteUri; }
            // The string is parsed while the parameter is bound, so text that Uri cannot parse
            // fails at binding rather than at send time.
            set { responseUrl = new Uri(value); }
        }

        /// <summary>
        /// Left unbound, this keeps the enum's default value, PROVISIONING, its first member.
        /// </summary>
        private ActionType logActionType;
        [Parameter]
        public ActionType LogActionType
        {
            get { return logActionType; }
            set { logActionType = value; }
        }

        private const string _defaultRequestResultMessage = "Bulk action connector response";
        private string requestResultMessage = _defaultRequestResultMessage;
        [Parameter]
        public string RequestResultMessage
        {
            get { return requestResultMessage; }
            // Null or empty input restores the default message instead of clearing it.
            set { requestResultMessage = string.IsNullOrEmpty(value) ? _defaultRequestResultMessage : value; }
        }

        private string requestID;
        [Parameter(Mandatory = true)]
        public string RequestID
        {
            get { return requestID; }
            set { requestID = value; }
        }

        private List<Hashtable> childLogs;
        [Parameter]
        public List<Hashtable> ChildLogs
        {
            get { return childLogs; }
            set { childLogs = value; }
        }

        private const ActionType _defaultActionType = ActionType.PROVISIONING;

        protected override void ProcessRecord()
        {
            if (_responder == null)
            {
                _responder = new Responder(responseUrl);
            }

            var log = _responder.CreateLog();

            log.Action = logActionType;
            log.Result = requestResultMessage;
            log.RequestId = requestID;


            if (childLogs != null)
            {
                foreach (var childLogData in childLogs)
                {
                    var childLog = log.AddLog();

                    // Keys are read literally; a missing key gives null, which leaves the child's
                    // action null and, below, its Result null.
                    childLog.Action = ObjectToActionData(childLogData["childLog.Action"]);

                    var res = childLogData["childLog.Result"]?.ToString();

                    // A result longer than the limit is cut to the limit for Result, while the
                    // full text goes to ExtendedResponse: with a limit of 10, a 25-character
                    // result keeps its first 10 characters in Result and all 25 in
                    // ExtendedResponse.
                    if (!string.IsNullOrEmpty(res) && res.Length > IDMLog._maxResultCharCount)
                    {
                        childLog.Result = res.Substring(0, IDMLog._maxResultCharCount);
                        childLog.ExtendedResponse = res;
                    }
                    else
                    {
                        childLog.Result = res;
                        childLog.ExtendedResponse = string.Empty;
                    }

                }
            }

            var status = _responder.Send();

            string errorMessage;
            var ok = GetStatus(status, out errorMessage);

            if (ok)
            {
                WriteObject(status);
            }
            else
            {
                // Reported as a non-terminating error, so the pipeline carries on.
                WriteError(new ErrorRecord(new Exception(errorMessage), string.Empty, ErrorCategory.InvalidResult, null));
            }
        }

        /// <summary>
        /// Parses by member name through Enum.Parse, which is case-sensitive here and also accepts
        /// numeric strings; null, empty or unparsable input gives null instead of an exception.
        /// </summary>
        private ActionType? ObjectToActionData(object parsedObject)
        {
            if (parsedObject == null) return null;

            var actionName = parsedObject.ToString();

            if (string.IsNullOrEmpty(actionName)) return null;

            try
            {
                return (ActionType)Enum.Parse(typeof(ActionType), actionName);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Success needs both the Success flag and ResponseStatus.Success; otherwise errorMessage
        /// gets one line per field, with the Exception line only when Error is set.
        /// </summary>
        private bool GetStatus(Response status, out string errorMessage)
        {
            errorMessage = null;

            if (status == null)
            {
                errorMessage = "status can not be null at GetStatus ResponderCmdl";
                return false;
            }
            else if (status.Success && status.ResponseStatus == ResponseStatus.Success)
            {
                return true;
            }

            var text = new System.Text.StringBuilder();

            if (status.Error != null)
            {
                text.AppendFormat("Exception: {0}", status.Error);
                text.AppendLine();
            }

            text.AppendFormat("ResponseErrorCode: {0}", status.ResponseErrorCode);
            text.AppendLine();
            text.AppendFormat("ResponseErrorCodeSpecified: {0}", status.ResponseErrorCodeSpecified);
            text.AppendLine();
            text.AppendFormat("ResponseErrorText: {0}", status.ResponseErrorText ?? string.Empty);
            text.AppendLine();

            errorMessage = text.ToString();
            return false;
        }
    }
}
