/*
 * Lists how much a search returns; EnumMember without a Value serializes each member by its name
 * as written.
 */
using System.Runtime.Serialization;

namespace IAMRequestParseCmdlet.Models
{
    [DataContract(Name = "ReturnData", Namespace = "")]
	public enum ReturnData
	{
        [EnumMember]
        identifier,
        [EnumMember]
		data,
        [EnumMember]
		everything
	}
}
