/*
 * Attribute change codes whose ordinals 0 to 3 match Models.AttributeOperationEnum member for
 * member.
 */
namespace IAMRequestParseCmdlet.V4
{
	public enum AttributeOperationEnum
	{
		NO_CHANGE,
		ADD,
		REPLACE,
		DELETE
	}
}
