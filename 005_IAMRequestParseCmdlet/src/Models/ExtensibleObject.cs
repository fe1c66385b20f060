/*
 * Models a provisioned object as an id, a name, an operation code and a list of
 * ExtensibleAttribute entries, along with the name and data type of its principal field and an
 * ExtensibleObjectType. It is the constraint on the T parameter of the request wrappers, and both
 * serializers write every member in the service-types namespace.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// There is no XmlRoot attribute, so when this class is the XML root its element name and
    /// namespace fall back to the XmlSerializer defaults for the class.
    /// </summary>
    [DataContract(Namespace = "http://www.lornetix.org/service/types", Name = "ExtensibleObject")]
    public class ExtensibleObject
    {
        protected string objectId;

        [XmlElement(ElementName = "objectId", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "objectId", Order = 0)]
        public string ObjectId
        {
            get { return this.objectId; }
            set { this.objectId = value;  }
        }

        protected string name;

        [XmlElement(ElementName = "name", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "name", Order = 1)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value;  }
        }

        /// <summary>
        /// As in ExtensibleAttribute, the operation is a required int, so DataContractSerializer
        /// always writes it and fails on input that lacks it.
        /// </summary>
        protected int operation;

        [XmlElement(ElementName = "operation", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "operation", Order = 2, IsRequired = true)]
        public int Operation
        {
            get { return this.operation; }
            set { this.operation = value;  }
        }

        /// <summary>
        /// Objects built with new start with an empty list, so adding attributes needs no null
        /// check. DataContractSerializer creates instances without running field initializers, so a
        /// deserialized object with no attributes elements can still hold null.
        /// </summary>
        protected List<ExtensibleAttribute> attributes = new List<ExtensibleAttribute>();

        [XmlElement(ElementName = "attributes", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "attributes", Order = 3)]
        public List<ExtensibleAttribute> Attributes
        {
            get { return this.attributes; }
            set { this.attributes = value;  }
        }

        protected string principalFieldName;

        [XmlElement(ElementName = "principalFieldName", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "principalFieldName", Order = 4)]
        public string PrincipalFieldName
        {
            get { return this.principalFieldName; }
            set { this.principalFieldName = value;  }
        }

        protected string principalFieldDataType;

        [XmlElement(ElementName = "principalFieldDataType", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "principalFieldDataType", Order = 5)]
        public string PrincipalFieldDataType
        {
            get { return this.principalFieldDataType; }
            set { this.principalFieldDataType = value;  }
        }

        protected ExtensibleObjectType extensibleObjectType;

        [XmlElement(ElementName = "extensibleObjectType", Namespace = "http://www.lornetix.org/service/types"), DataMember(Name = "extensibleObjectType", Order = 6)]
        public ExtensibleObjectType ExtensibleObjectType
        {
            get { return this.extensibleObjectType; }
            set { this.extensibleObjectType = value;  }
        }


    }
}
