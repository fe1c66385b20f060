/*
 * Turns a request and its provisioning result into a response string.
 */
using ConnectorService.Entities;

namespace ConnectorService.Interfaces
{
    public interface IIAMResponse
    {
        string GetResponse(PowershellRequestData requestData, ProvisioningResponse provisioningResponse);
    }
}
