/*
 * Contract for sending a reply back through an ISender that the caller supplies.
 */
using IAMQueryManager.Interfaces;

namespace ConnectorService.Interfaces
{
    /// <summary>
    /// Build and execute script that would send responde back into IAM
    /// </summary>
    public interface IIAMResponderWorker
    {
        void SendRespondeBack(ISender sender);
    }
}
