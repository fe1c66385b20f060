/*
 * Read-only view of the broker settings that senders and receivers use: host, credentials, virtual
 * host and port for the connection, queue and exchange names for routing, and the queue declare
 * flags and arguments.
 */
using System.Collections.Generic;

namespace IAMQueryManager.Interfaces
{
    public interface IBrokerConnectionParams
    {
        string BrokerHost { get; }

        string BrokerUsername { get; }

        string BrokerPassword { get; }

        string BrokerVirtualHost { get; }

        string SendQueueName { get; }

        string ReceiveQueueName { get; }

        string ExchangeName { get; }

        string RoutingKey { get; }

        int Port { get; }

        bool Durable { get; }

        bool Exclusive { get; }

        bool AutoDelete { get; }

        Dictionary<string, object> Arguments { get; }
    }
}
