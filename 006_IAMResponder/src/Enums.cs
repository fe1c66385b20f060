/*
 * Enumerations for the responder: the action a log records and the outcome of a response.
 */
namespace IAMResponder
{
    /// <summary>
    /// Each member's ActionNameAttribute repeats its own name; ActionTypeExtensions maps between
    /// members and these strings, and the first member is the default value.
    /// </summary>
    public enum ActionType
    {
        [ActionName("PROVISIONING")]
        PROVISIONING,
        [ActionName("ADD")]
        ADD,
        [ActionName("MODIFY")]
        MODIFY,
        [ActionName("LOOKUP")]
        LOOKUP,
        [ActionName("SEARCH")]
        SEARCH,
        [ActionName("LOOKUP_ATTRIBUTES")]
        LOOKUP_ATTRIBUTES,
        [ActionName("DELETE")]
        DELETE,
        [ActionName("SET_PASSWORD")]
        SET_PASSWORD,
        [ActionName("RESET_PASSWORD")]
        RESET_PASSWORD,
        [ActionName("SUSPEND")]
        SUSPEND,
        [ActionName("RESUME")]
        RESUME,
        [ActionName("VALIDATE_PASSWORD")]
        VALIDATE_PASSWORD,
        [ActionName("TEST_CONNECTION")]
        TEST_CONNECTION
    }

    public enum ResponseStatus
    {
        Success,
        Failure
    }

}
