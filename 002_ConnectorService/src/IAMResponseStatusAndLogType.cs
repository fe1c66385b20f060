/*
 * Two enums: whether an IAM response succeeded or failed, and the severity level attached to a log
 * message.
 */
namespace ConnectorService
{
    /// <summary>
    /// Status indicator, whether the response from the expert rule is sucessful or cause an error on IAM
    /// </summary>
    public enum IAMResponseStatus
    {
        sucess,
        failed
    }

    /// <summary>
    /// Log message type
    /// </summary>
    public enum LogType
    { 
        Info,
        Warning,
        Error
    }
}
