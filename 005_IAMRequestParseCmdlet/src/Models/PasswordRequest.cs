/*
 * Carries a password change on top of the shared request fields: the new password, the current one
 * and a force-change flag. Each of these is mapped for both the data-contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Namespace = "", Name="PasswordRequest")]
    public class PasswordRequest : RequestType<ExtensibleObject>
    {
        protected string password;
        protected string currentPassword;
        protected bool forceChange;

        /// <summary>
        /// IsRequired makes data-contract deserialization fail when the password element is
        /// missing. Order 0 counts within this class only, so these members are written after all
        /// inherited RequestType members.
        /// </summary>
        [DataMember(Name = "password", Order = 0, IsRequired = true)]
        [XmlElement(ElementName="password", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        [DataMember(Name = "currentPassword", Order = 1)]
        [XmlElement(ElementName="currentPassword", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CurrentPassword
        {
            get { return currentPassword; }
            set { currentPassword = value; }
        }

        [DataMember(Name = "forceChange", Order = 2)]
        [XmlElement(ElementName="forceChange", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ForceChange
        {
            get { return forceChange; }
            set { forceChange = value; }
        }

    }
}
