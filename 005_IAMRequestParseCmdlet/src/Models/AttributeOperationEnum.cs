/*
 * Serializable change codes written by lowercase name. This enum has the same type name as the V4
 * enum, so code importing both namespaces must qualify it.
 */
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Name = "AttributeOperationEnum", Namespace = "")]
	public enum AttributeOperationEnum
	{
        [EnumMember]
		nochange,
        [EnumMember]
        add,
        [EnumMember]
		replace,
        [EnumMember]
		delete
	}
}
