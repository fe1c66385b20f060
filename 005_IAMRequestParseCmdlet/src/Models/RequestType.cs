/*
 * Forms the common base of every request: identity, execution mode, target host and login,
 * directory base and container, script handler, operation, an extensible object of type T and an
 * object identity. Each value is a plain field exposed through a property that both the
 * data-contract and XML serializers map by element name, with Order fixing the sequence for data
 * contracts. Derived requests such as PasswordRequest, SearchRequest and SuspendResumeRequest add
 * their own members, which are serialized after these.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    /// <summary>
    /// The contract name has no generic placeholder, so every closed RequestType&lt;T&gt;
    /// serializes under the same name, BaseRequestType.
    /// </summary>
    [DataContract(Namespace = "", Name="BaseRequestType")]
	public class RequestType<T> where T : ExtensibleObject
	{
		protected string requestID;

        protected string executionMode;

        protected string targetID;

        protected string hostUrl;

        protected string hostPort;

        protected string hostLoginId;

        protected string hostLoginPassword;

        protected string baseDN;

        protected string containerID;

        /// <summary>
        /// Unlike the other fields this one is private, so derived classes can reach it only
        /// through ScriptHandler.
        /// </summary>
        string scriptHandler;

        protected string operation;

        /// <summary>
        /// The ExtensibleObject constraint lets derived requests narrow the payload type while its
        /// element name stays extensibleObject.
        /// </summary>
        protected T extensibleObject;

		protected string objectIdentity;

		/// <summary>
		/// IsRequired makes data-contract deserialization fail without a requestID. IsNullable
		/// makes the XML serializer write a nil element for null instead of omitting it.
		/// </summary>
		[DataMember(Name = "requestID", Order = 0, IsRequired = true)] 
        [XmlElement(ElementName="requestID", Namespace="", IsNullable=true)]
		public string RequestID
		{
			get { return requestID; }
   			set { requestID = value; }
		}

        [DataMember(Name = "executionMode", Order = 1)]
        [XmlElement(ElementName = "executionMode", Namespace = "")]
        public string ExecutionMode
        {
            get { return executionMode; }
            set{ executionMode = value; }
        }
        
        [DataMember(Name = "targetID", Order = 2)]
        [XmlElement(ElementName="targetID", Namespace="")]
        public string TargetID
        {
            get { return targetID; }
            set { targetID = value; }
        }

        /// <summary>
        /// Host values are kept as strings, so hostPort is neither parsed nor range-checked here.
        /// </summary>
        [DataMember(Name = "hostUrl", Order = 3)]
        [XmlElement(ElementName="hostUrl", Namespace="")]
        public string HostUrl
        {
            get { return hostUrl; }
            set { hostUrl = value; }
        }

        [DataMember(Name = "hostPort", Order = 4)]
        [XmlElement(ElementName = "hostPort", Namespace = "")]
        public string HostPort
        {
            get { return hostPort; }
            set { hostPort = value; }
        }

        [DataMember(Name = "hostLoginId", Order = 5)]
        [XmlElement(ElementName="hostLoginId", Namespace="")]
        public string HostLoginId
        {
            get { return hostLoginId; }
            set { hostLoginId = value; }
        }

        [DataMember(Name = "hostLoginPassword", Order = 6)]
        [XmlElement(ElementName="hostLoginPassword", Namespace="")]
        public string HostLoginPassword
        {
            get { return hostLoginPassword; }
            set { hostLoginPassword = value; }
        }

        [DataMember(Name = "baseDN", Order = 7)]
        [XmlElement(ElementName="baseDN", Namespace="")]
        public string BaseDN
        {
            get { return baseDN; }
            set { baseDN = value; }
        }

        /// <summary>
        /// From here on, the XML mapping uses Form Unqualified instead of Namespace, and both forms
        /// write the element without a namespace.
        /// </summary>
        [DataMember(Name = "containerID", Order = 8)]
        [XmlElement(ElementName="containerID", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ContainerID
        {
            get { return containerID; }
            set { containerID = value; }
        }

        [DataMember(Name = "scriptHandler", Order = 9)]
        [XmlElement(ElementName="scriptHandler", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ScriptHandler
        {
            get { return scriptHandler; }
            set { scriptHandler = value; }
        }

        [DataMember(Name = "operation", Order = 10)]
        [XmlElement(ElementName="operation", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        [DataMember(Name = "extensibleObject", Order = 11)]
        [XmlElement(ElementName="extensibleObject", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public T ExtensibleObject
        {
            get { return extensibleObject; }
            set { extensibleObject = value; }
        }

		[DataMember(Name = "objectIdentity", Order = 12)]
		[XmlElement(ElementName="objectIdentity", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string ObjectIdentity
		{
			get { return objectIdentity; }
			set { objectIdentity = value; }
		}
	}
}
