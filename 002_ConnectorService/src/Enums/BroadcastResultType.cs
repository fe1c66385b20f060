/*
 * Outcome of a broadcast reply, serialized by name as Ok or Error.
 */
namespace ConnectorService.Enums
{
    public enum BroadcastResultType
    {
        Ok,
        Error
    }
}
