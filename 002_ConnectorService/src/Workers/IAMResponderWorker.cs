/*
 * Sends a response by calling SendRequest on the given sender, with nothing else done here.
 */
using ConnectorService.Interfaces;
using IAMQueryManager.Interfaces;

namespace ConnectorService.Workers
{
    public class IAMResponderWorker : IIAMResponderWorker
    {
        public void SendRespondeBack(ISender sender)
        {
            sender.SendRequest();
        }
    }
}
