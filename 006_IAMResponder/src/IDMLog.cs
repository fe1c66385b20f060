/*
 * Builds a tree of audit log entries for the service. Each node holds an action, a result and up
 * to two custom records, the request id and the extended response, and it can add child nodes.
 * Callers fill the tree through the public properties and AddLog. BuildLog then walks the tree
 * recursively and assembles the service's IdmAuditLog objects. Each node's service object is
 * created once and filled in place, so BuildLog returns the same instance on every call.
 */
using IAMResponder.Extensions;
using IAMResponder.IAMAuditService;
using System.Collections.Generic;
using System.Linq;

namespace IAMResponder
{
    public class IDMLog
    {
        internal const int _maxResultCharCount = 50;

        private const string _requestIdKey = "RequestId";
        private const string _extendedResponseDataKey = "ExtendedResponse";

        private CustomRecord _requestId;
        private CustomRecord _extendedResponseData;
        private IdmAuditLog _log = new IdmAuditLog();
        /// <summary>
        /// Child nodes in insertion order; BuildLog turns them into the childLogs array in the same
        /// order.
        /// </summary>
        private List<IDMLog> _logs = new List<IDMLog>();

        /// <summary>
        /// Returns the new child so the caller can fill it; the child is built only as part of this
        /// node's BuildLog.
        /// </summary>
        public IDMLog AddLog() 
        { 
            var childLog = new IDMLog();
            _logs.Add(childLog);
            return childLog;
        }

        public ActionType? Action
        {
            get
            {
                return _log.action.GetActionType();
            }
            set
            {
                _log.action = value.GetActionTypeDescription();
            }
        }

        public string ExtendedResponse
        {
            get
            {
                return _extendedResponseData?.Value;
            }
            set
            {
                SaveOrCreateExtendedResponseData(value);
            }
        }

        public string RequestId
        {
            get
            {
                return _requestId?.Value;
            }
            set
            {
                SetOrCreateRequestId(value);
            }
        }

        public string Result 
        {
            get 
            {
                return _log.result;
            }
            set 
            {
                _log.result = value;
            }
        }

        internal IdmAuditLog BuildLog()
        {
            // Each child builds its own subtree first, so the whole tree is assembled depth first.
            var childLogs = _logs.Select((l) => l.BuildLog()).ToArray();

            // An empty child list yields null rather than an empty array, so a leaf node carries
            // no childLogs.
            if (childLogs.Count() == 0)
            {
                _log.childLogs = null;
            }
            else
            {
                _log.childLogs = childLogs;
            }

            var customRecList = new List<IdmAuditLogCustom>();

            if (_requestId != null)
            {
                customRecList.Add(_requestId.IAMServiceData);
            }
            if (_extendedResponseData != null)
            {
                customRecList.Add(_extendedResponseData.IAMServiceData);
            }

            // customRecords is assigned only when at least one record exists; otherwise whatever
            // _log already held stays as it was.
            if (customRecList != null && customRecList.Count > 0)
            {
                _log.customRecords = customRecList.ToArray();
            }

            return _log;
        }

        private void SaveOrCreateExtendedResponseData(string value)
        {
            // With no record yet, or a null or empty value, a new record is made under the fixed
            // key; otherwise the existing record's value is overwritten. Either way a record
            // exists afterwards, so BuildLog emits it even when its value is empty.
            if (_extendedResponseData == null || string.IsNullOrEmpty(value))
            {
                _extendedResponseData = new CustomRecord(_extendedResponseDataKey);
                _extendedResponseData.Value = value;
            }
            else
            {
                _extendedResponseData.Value = value;
            }
        }

        private void SetOrCreateRequestId(string value)
        {
            if (_requestId == null || string.IsNullOrEmpty(value))
            {
                _requestId = new CustomRecord(_requestIdKey);
                _requestId.Value = value;
            }
            else
            {
                _requestId.Value = value;
            }
        }       
    }
}
