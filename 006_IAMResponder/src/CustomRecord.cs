/*
 * Wraps one service audit custom record as a key/value pair: the key is fixed at construction, the
 * value stays editable, and the service object is exposed internally for log building.
 */
using IAMResponder.IAMAuditService;

namespace IAMResponder
{
    public class CustomRecord
    {

        private IdmAuditLogCustom _custom;

        public CustomRecord(string key)
        {
            _custom = new IdmAuditLogCustom 
            { 
                key = key
            };
        }

        public string Value 
        {
            get
            {
                return _custom.value;
            }
            set
            {
                _custom.value = value;
            }
        }

        internal IdmAuditLogCustom IAMServiceData 
        { 
            get
            {
                return _custom;
            }
        }
    }
}
