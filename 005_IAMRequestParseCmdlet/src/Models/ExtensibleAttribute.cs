/*
 * Describes one attribute of an ExtensibleObject: its name, a single value or a value list, a
 * metadata id, an operation code, data and object types, an optional nested BaseAttributeContainer
 * and a byte-array value held as text. Both the XML and the data-contract forms place the type in
 * the service-types namespace, and the Order values fix the element sequence for
 * DataContractSerializer.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    [DataContract(Name = "ExtensibleAttribute", Namespace = "http://www.lornetix.org/service/types"), XmlRootAttribute("ExtensibleAttribute", Namespace = "http://www.lornetix.org/service/types")]
    public class ExtensibleAttribute
    {
        protected string name;

        [XmlElement(ElementName = "name"), DataMember(Name = "name", Order = 0)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value;  }
        }

        protected string value;

        [XmlElement(ElementName = "value"), DataMember(Name = "value", Order = 1)]
        public string Value
        {
            get { return this.value; }
            set { this.value = value;  }
        }

        protected string metadataElementId;

        [XmlElement(ElementName = "metadataElementId"), DataMember(Name = "metadataElementId", Order = 2)]
        public string MetadataElementId
        {
            get { return this.metadataElementId; }
            set { this.metadataElementId = value;  }
        }

        /// <summary>
        /// Operation is a bare int whose codes are not defined in this class. IsRequired makes
        /// DataContractSerializer always write it and reject input that leaves it out, so a missing
        /// value fails instead of becoming 0.
        /// </summary>
        protected int operation;

        [XmlElement(ElementName = "operation"), DataMember(Name = "operation", Order = 3, IsRequired = true)]
        public int Operation
        {
            get { return this.operation; }
            set { this.operation = value;  }
        }

        /// <summary>
        /// The false initializer only restates the bool default. Because the member is required,
        /// the element always appears in data-contract output.
        /// </summary>
        protected bool multivalued = false;

        [XmlElement(ElementName = "multivalued"), DataMember(Name = "multivalued", Order = 4, IsRequired = true)]
        public bool Multivalued
        {
            get { return this.multivalued; }
            set { this.multivalued = value;  }
        }

        /// <summary>
        /// ValueList and Value are separate fields, and nothing here keeps either one in step with
        /// Multivalued, so readers must choose which one to consult.
        /// </summary>
        protected List<string> valueList;

        [XmlElement(ElementName = "valueList"), DataMember(Name = "valueList", Order = 5)]
        public List<string> ValueList
        {
            get { return this.valueList; }
            set { this.valueList = value;  }
        }

        protected string dataType;

        [XmlElement(ElementName = "dataType"), DataMember(Name = "dataType", Order = 6)]
        public string DataType
        {
            get { return this.dataType; }
            set { this.dataType = value;  }
        }

        protected string objectType;

        [XmlElement(ElementName = "objectType"), DataMember(Name = "objectType", Order = 7)]
        public string ObjectType
        {
            get { return this.objectType; }
            set { this.objectType = value;  }
        }

        protected BaseAttributeContainer attributeContainer;

        [XmlElement(ElementName = "attributeContainer"), DataMember(Name = "attributeContainer", Order = 8)]
        public BaseAttributeContainer AttributeContainer
        {
            get { return this.attributeContainer; }
            set { this.attributeContainer = value;  }
        }

        /// <summary>
        /// Despite its name the value is stored as a string; any conversion to or from bytes
        /// happens outside this class.
        /// </summary>
        protected string valueAsByteArray;

        [XmlElement(ElementName = "valueAsByteArray"), DataMember(Name = "valueAsByteArray", Order = 9)]
        public string ValueAsByteArray
        {
            get { return this.valueAsByteArray; }
            set { this.valueAsByteArray = value;  }
        }


    }
}
