/*
 * Object types a request can carry, serialized by uppercase member name.
 */
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    /// <summary>
    /// The contract name ProvisionObjectType differs from the CLR name ExtensibleObjectType, so
    /// serialized data and schemas show ProvisionObjectType.
    /// </summary>
    [DataContract(Name = "ProvisionObjectType", Namespace = "")]
	public enum ExtensibleObjectType
	{
        [EnumMember]
		ROLE,
        [EnumMember]
		USER,
        [EnumMember]
		ADDRESS,
        [EnumMember]
		EMAIL,
        [EnumMember]
		PHONE,
        [EnumMember]
		GROUP,
        [EnumMember]
		COMPUTER,
        [EnumMember]
		FILESHARE
	}
}
