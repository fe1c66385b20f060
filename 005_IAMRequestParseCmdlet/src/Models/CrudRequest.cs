/*
 * Adds the name of the identity attribute to the request type inherited from RequestType, for any
 * ExtensibleObject payload T.
 */
namespace IAMRequestParseCmdlet.Models
{
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Web.Script.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// With XmlSerializer the root element is always UserRequest, whatever T is, and
    /// objectIdentityAttributeName is written unqualified because of its schema form.
    /// </summary>
    [DataContract(Namespace = "", Name = "CrudRequest"), XmlRootAttribute(ElementName = "UserRequest")]
    public class CrudRequest<T> : RequestType<T> where T : ExtensibleObject
    {
        protected string objectIdentityAttributeName;

        [XmlElement(ElementName = "objectIdentityAttributeName", Form = System.Xml.Schema.XmlSchemaForm.Unqualified), DataMember(Name = "objectIdentityAttributeName", Order = 0)]
        public string ObjectIdentityAttributeName
        {
            get { return this.objectIdentityAttributeName; }
            set { this.objectIdentityAttributeName = value;  }
        }

    }
}
