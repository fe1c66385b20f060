/*
 * Identifies this connector host by its first IPv4 address and the connector name.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ConnectorService.Common
{
    public static class ConnectorApplication
    {
        public static string GetHostAddress()
        {
            // Null when the host name resolves to no IPv4 address.
            return Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork)?.ToString();
        }

        public static string GetApplicationID()
        {
            return Constants.ConnectorName;
        }
    }
}
