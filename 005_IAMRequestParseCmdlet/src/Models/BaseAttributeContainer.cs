/*
 * Wraps a list of BaseAttribute entries so that ExtensibleAttribute can carry a nested attribute
 * group; the field has no initializer, so the list may be null when nothing assigned it.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    [DataContract(Namespace = "", Name = "BaseAttributeContainer"), XmlRootAttribute(ElementName = "ExtensibleAttribute", Namespace = "")]
    public class BaseAttributeContainer
    {
        protected List<BaseAttribute> attributeList;

        [XmlElement(ElementName = "attributeList"), DataMember(Name = "attributeList", Order = 0)]
        public List<BaseAttribute> AttributeList
        {
            get { return this.attributeList; }
            set { this.attributeList = value;  }
        }


    }
}
