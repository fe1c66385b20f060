/*
 * Declares a lookup of a parent audit log id from a JSON request string.
 */
namespace ConnectorService.Interfaces
{
    public interface IParentAuditLogExtractor
    {
        string GetParentAuditLogId(string jsonRequest, string requestGUID);
    }
}
