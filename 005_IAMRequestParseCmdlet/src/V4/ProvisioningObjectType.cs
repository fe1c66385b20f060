/*
 * Object-type codes whose ordinals differ from Models.ExtensibleObjectType, so integer casts
 * between the two enums mismatch.
 */
namespace IAMRequestParseCmdlet.V4
{
	public enum ProvisioningObjectType
	{
		ROLE,
		USER,
		USER_ATTRIBUTE,
		ADDESS,
		EMAIL,
		LOGIN,
		PHONE,
		GROUP,
		ORGANIZATION,
		UNDEFINED,
		NOTE,
		COMPUTER,
		FILESHARE
	}
}
