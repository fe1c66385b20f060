/*
 * Outcome of a PowerShell response, and its single error code.
 */
namespace IAMRequestParseCmdlet.V4.Response
{
    public enum PowershellResponseStatus
    {
        Success,
        Failure
    }

    public enum PowershellResponseErrorCode
    {
        Change_Operation_Failed
    }
}
