namespace IAMResponder.IAMAuditService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AuditDataServiceClient : System.ServiceModel.ClientBase<IAMResponder.IAMAuditService.AuditDataService>, IAMResponder.IAMAuditService.AuditDataService {
        
        public AuditDataServiceClient() {
        }
        
        public AuditDataServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AuditDataServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuditDataServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AuditDataServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.getLogRecordResponse1 IAMResponder.IAMAuditService.AuditDataService.getLogRecord(IAMResponder.IAMAuditService.getLogRecord1 request) {
            return base.Channel.getLogRecord(request);
        }
        
        public IAMResponder.IAMAuditService.IdmAuditLog getLogRecord(string id) {
            IAMResponder.IAMAuditService.getLogRecord1 inValue = new IAMResponder.IAMAuditService.getLogRecord1();
            inValue.id = id;
            IAMResponder.IAMAuditService.getLogRecordResponse1 retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).getLogRecord(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.deleteOlderThanResponse1 IAMResponder.IAMAuditService.AuditDataService.deleteOlderThan(IAMResponder.IAMAuditService.deleteOlderThan1 request) {
            return base.Channel.deleteOlderThan(request);
        }
        
        public void deleteOlderThan(System.DateTime date) {
            IAMResponder.IAMAuditService.deleteOlderThan1 inValue = new IAMResponder.IAMAuditService.deleteOlderThan1();
            inValue.date = date;
            IAMResponder.IAMAuditService.deleteOlderThanResponse1 retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).deleteOlderThan(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.countResponse1 IAMResponder.IAMAuditService.AuditDataService.count(IAMResponder.IAMAuditService.count1 request) {
            return base.Channel.count(request);
        }
        
        public int count(IAMResponder.IAMAuditService.AuditLogSearchBean searchBean) {
            IAMResponder.IAMAuditService.count1 inValue = new IAMResponder.IAMAuditService.count1();
            inValue.searchBean = searchBean;
            IAMResponder.IAMAuditService.countResponse1 retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).count(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.getIdsResponse IAMResponder.IAMAuditService.AuditDataService.getIds(IAMResponder.IAMAuditService.getIds1 request) {
            return base.Channel.getIds(request);
        }
        
        public string[] getIds(IAMResponder.IAMAuditService.AuditLogSearchBean searchBean, int from, int size) {
            IAMResponder.IAMAuditService.getIds1 inValue = new IAMResponder.IAMAuditService.getIds1();
            inValue.searchBean = searchBean;
            inValue.from = from;
            inValue.size = size;
            IAMResponder.IAMAuditService.getIdsResponse retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).getIds(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.addLogResponse1 IAMResponder.IAMAuditService.AuditDataService.addLog(IAMResponder.IAMAuditService.addLog1 request) {
            return base.Channel.addLog(request);
        }
        
        public IAMResponder.IAMAuditService.Response addLog(IAMResponder.IAMAuditService.IdmAuditLog arg0) {
            IAMResponder.IAMAuditService.addLog1 inValue = new IAMResponder.IAMAuditService.addLog1();
            inValue.arg0 = arg0;
            IAMResponder.IAMAuditService.addLogResponse1 retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).addLog(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.addLogsResponse1 IAMResponder.IAMAuditService.AuditDataService.addLogs(IAMResponder.IAMAuditService.addLogs request) {
            return base.Channel.addLogs(request);
        }
        
        public IAMResponder.IAMAuditService.Response addLogs(IAMResponder.IAMAuditService.IdmAuditLog[] arg0) {
            IAMResponder.IAMAuditService.addLogs inValue = new IAMResponder.IAMAuditService.addLogs();
            inValue.arg0 = arg0;
            IAMResponder.IAMAuditService.addLogsResponse1 retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).addLogs(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IAMResponder.IAMAuditService.findBeansResponse IAMResponder.IAMAuditService.AuditDataService.findBeans(IAMResponder.IAMAuditService.findBeans1 request) {
            return base.Channel.findBeans(request);
        }
        
        public IAMResponder.IAMAuditService.IdmAuditLog[] findBeans(IAMResponder.IAMAuditService.AuditLogSearchBean searchBean, int from, int size) {
            IAMResponder.IAMAuditService.findBeans1 inValue = new IAMResponder.IAMAuditService.findBeans1();
            inValue.searchBean = searchBean;
            inValue.from = from;
            inValue.size = size;
            IAMResponder.IAMAuditService.findBeansResponse retVal = ((IAMResponder.IAMAuditService.AuditDataService)(this)).findBeans(inValue);
            return retVal.@return;
        }
    }
}
