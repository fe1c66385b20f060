/*
 * Holds one named attribute entry with a selection flag, parent id, operation and a list of
 * properties, and is shaped for both XmlSerializer and DataContractSerializer. Every property
 * reads or writes a protected field directly, so subclasses can use the backing state, and nothing
 * is validated or defaulted here.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// As an XML root the element is named ExtensibleAttribute in the service-types namespace,
    /// while each child below sets an empty namespace and so is written unqualified; under the data
    /// contract the type is BaseAttribute with no namespace.
    /// </summary>
    [DataContract(Namespace = "", Name = "BaseAttribute"), XmlRootAttribute(ElementName = "ExtensibleAttribute", Namespace = "http://www.lornetix.org/service/types")]
    public class BaseAttribute
    {
        protected string attributeId;

        [XmlElement(ElementName = "attributeId", Namespace = ""), DataMember(Name = "attributeId", Order = 0)]
        public string AttributeId
        {
            get { return this.attributeId; }
            set { this.attributeId = value;  }
        }

        protected bool selected;

        /// <summary>
        /// A bool cannot be null, so when the element is absent this stays false, which looks the
        /// same as an explicit false.
        /// </summary>
        [XmlElement(ElementName = "selected", Namespace = ""), DataMember(Name = "selected", Order = 1)]
        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value;  }
        }

        protected string name;

        [XmlElement(ElementName = "name", Namespace = ""), DataMember(Name = "name", Order = 2)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value;  }
        }

        protected string value;

        [XmlElement(ElementName = "value", Namespace = ""), DataMember(Name = "value", Order = 3)]
        public string Value
        {
            get { return this.value; }
            set { this.value = value;  }
        }

        protected string parentId;

        [XmlElement(ElementName = "parentId", Namespace = ""), DataMember(Name = "parentId", Order = 4)]
        public string ParentId
        {
            get { return this.parentId; }
            set { this.parentId = value;  }
        }

        protected AttributeOperationEnum operationEnum;

        [XmlElement(ElementName = "operationEnum", Namespace = ""), DataMember(Name = "operationEnum", Order = 5)]
        public AttributeOperationEnum OperationEnum
        {
            get { return this.operationEnum; }
            set { this.operationEnum = value;  }
        }

        protected List<BaseProperty> properties;

        /// <summary>
        /// XmlSerializer writes one properties element per item with no wrapper; the field has no
        /// initializer, so callers must check for null before iterating.
        /// </summary>
        [XmlElement(ElementName = "properties", Namespace = ""), DataMember(Name = "properties", Order = 6)]
        public List<BaseProperty> Properties
        {
            get { return this.properties; }
            set { this.properties = value;  }
        }


    }
}
