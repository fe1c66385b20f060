namespace IAMResponder.IAMAuditService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public enum OrderConstants {
        
        /// <remarks/>
        asc,
        
        /// <remarks/>
        desc,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", ConfigurationName="IAMAuditService.AuditDataService")]
    public interface AuditDataService {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        IAMResponder.IAMAuditService.getLogRecordResponse1 getLogRecord(IAMResponder.IAMAuditService.getLogRecord1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        IAMResponder.IAMAuditService.deleteOlderThanResponse1 deleteOlderThan(IAMResponder.IAMAuditService.deleteOlderThan1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        IAMResponder.IAMAuditService.countResponse1 count(IAMResponder.IAMAuditService.count1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        IAMResponder.IAMAuditService.getIdsResponse getIds(IAMResponder.IAMAuditService.getIds1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        IAMResponder.IAMAuditService.addLogResponse1 addLog(IAMResponder.IAMAuditService.addLog1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        IAMResponder.IAMAuditService.addLogsResponse1 addLogs(IAMResponder.IAMAuditService.addLogs request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.findBeans))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogsResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLogResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.addLog))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getIds))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.countResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.count))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThanResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.deleteOlderThan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecordResponse))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.getLogRecord))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IAMResponder.IAMAuditService.AbstractSearchBean))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        IAMResponder.IAMAuditService.findBeansResponse findBeans(IAMResponder.IAMAuditService.findBeans1 request);
    }
}
