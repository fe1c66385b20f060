/*
 * Class-name strings for the group search, save and delete requests and for their matching
 * responses. Each request constant has a response counterpart with the same member name in the
 * other class.
 */
namespace ConnectorService.Common
{
    public static class RequestClassStrings
    {
        public const string SearchGroupClass = "SearchGroupProvisioningConnectorRequest";
        public const string SaveGroupClass = "SaveGroupProvisioningConnectorRequest";
        public const string DeleteGroupClass = "DeleteGroupProvisioningConnectorRequest";
    }
    public static class ResponseClassStrings
    {
        public const string SearchGroupClass = "SearchGroupProvisioningConnectorResponse";
        public const string SaveGroupClass = "SaveGroupProvisioningConnectorResponse";
        public const string DeleteGroupClass = "DeleteGroupProvisioningConnectorResponse";
    }
}
