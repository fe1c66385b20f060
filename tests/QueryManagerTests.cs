/*
 * Checks that RabbitMQReciverBroadcast hands a message published to the amq.fanout exchange, which
 * ignores routing keys, to its RequestReceived handler. The message is sent over a separate
 * connection, and the test polls up to 10 seconds for it.
 */
using System;
using System.Text;
using IAMQueryManager.RabbitMQBroker;
using IAMQueryManager.RabbitMQBroker.Entities;
using RabbitMQ.Client;
using Xunit;

namespace Tests
{
    public class QueryManagerTests
    {
        [Fact]
        public void BroadcastReceiverRunsWithoutRoutingKey()
        {
            // A new queue name per run keeps runs apart, and the queue is asked to be non-durable
            // and auto-delete.
            var parameters = new RabbitMQConnectionParams("127.0.0.1", "guest", "guest", "/", "broadcast-" + Guid.NewGuid().ToString("N"), null, "5672")
            {
                ExchangeName = "amq.fanout", Durable = false, AutoDelete = true
            };
            var receiver = new RabbitMQReciverBroadcast();
            string received = null;
            // The handler records the body and acknowledges the message.
            receiver.RequestReceived += (sender, e) => { received = e.Message; e.Ack(); };

            receiver.Run(parameters);
            try
            {
                using (var connection = new ConnectionFactory { HostName = "127.0.0.1" }.CreateConnection())
                using (var channel = connection.CreateModel())
                {
                    channel.BasicPublish("amq.fanout", "", null, Encoding.UTF8.GetBytes("ping"));
                }
                ServiceHarness.WaitFor(() => received == "ping", 10, "the broadcast message");
            }
            finally
            {
                // Disconnect is in finally so the receiver's connection closes even when the wait
                // times out.
                receiver.Disconnect();
            }
        }
    }
}
