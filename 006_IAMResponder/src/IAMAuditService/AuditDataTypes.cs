namespace IAMResponder.IAMAuditService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class IdmAuditLog {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string action { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("childLogs", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public IdmAuditLog[] childLogs { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("customRecords", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public IdmAuditLogCustom[] customRecords { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string result { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class IdmAuditLogCustom {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string key { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string value { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class Response {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ResponseErrorCode errorCode { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool errorCodeSpecified { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string errorText { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public object responseValue { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public ResponseStatus status { get; set; }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AuditLogSearchBean))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public abstract partial class AbstractSearchBean {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class AuditLogSearchBean : AbstractSearchBean {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class findBeans {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class addLogsResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class addLogResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class addLog {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class getIds {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class countResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class count {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class deleteOlderThanResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class deleteOlderThan {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class getLogRecordResponse {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service")]
    public partial class getLogRecord {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getLogRecord", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class getLogRecord1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string id;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getLogRecordResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class getLogRecordResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.IdmAuditLog @return;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteOlderThan", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class deleteOlderThan1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime date;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteOlderThanResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class deleteOlderThanResponse1 {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="count", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class count1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.AuditLogSearchBean searchBean;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="countResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class countResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int @return;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getIds", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class getIds1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.AuditLogSearchBean searchBean;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int from;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int size;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getIdsResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class getIdsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] @return;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addLog", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class addLog1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.IdmAuditLog arg0;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addLogResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class addLogResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.Response @return;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addLogs", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class addLogs {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("arg0", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.IdmAuditLog[] arg0;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="addLogsResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class addLogsResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.Response @return;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="findBeans", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class findBeans1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.AuditLogSearchBean searchBean;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int from;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int size;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="findBeansResponse", WrapperNamespace="urn:idm.lornetix.org/srvc/audit/service", IsWrapped=true)]
    public partial class findBeansResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:idm.lornetix.org/srvc/audit/service", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IAMResponder.IAMAuditService.IdmAuditLog[] @return;
    }
}
