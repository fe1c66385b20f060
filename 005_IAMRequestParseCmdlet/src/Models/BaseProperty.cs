/*
 * Carries a name/value pair plus an attribute string, and is used as the item type of
 * BaseAttribute.Properties; each property simply reads or writes its protected field.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    [DataContract(Namespace = "", Name = "BaseProperty"), XmlRootAttribute(ElementName = "BaseProperty", Namespace = "")]
    public class BaseProperty
    {
        protected string name;

        [XmlElement(ElementName = "name", Namespace = ""), DataMember(Name = "name", Order = 0)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value;  }
        }

        protected string value;

        [XmlElement(ElementName = "value", Namespace = ""), DataMember(Name = "value", Order = 1)]
        public string Value
        {
            get { return this.value; }
            set { this.value = value;  }
        }

        protected string attribute;

        /// <summary>
        /// Attribute is plain text, not a reference to a BaseAttribute object, so any link to an
        /// owning attribute is by string only and is not checked here.
        /// </summary>
        [XmlElement(ElementName = "attribute", Namespace = ""), DataMember(Name = "attribute", Order = 2)]
        public string Attribute
        {
            get { return this.attribute; }
            set { this.attribute = value;  }
        }


    }
}
