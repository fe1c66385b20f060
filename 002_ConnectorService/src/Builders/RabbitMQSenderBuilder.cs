/*
 * Builds broker senders and the connection parameters they use. Every path starts from
 * GetMessageBrokerConnectionParams, which reads host, credentials, virtual host, port and queue
 * names from the connector's config file. Each path then changes a few fields: the response queue
 * for targeted replies, the exchange and routing key for connection-test replies, or a per-caller
 * auto-deleting queue on the broadcast exchange for receiving broadcasts. The config file is read
 * again on every call, so nothing is cached.
 */
using ConnectorConfigurator.Workers;
using IAMQueryManager.RabbitMQBroker;
using IAMQueryManager.RabbitMQBroker.Entities;
using System;
using System.Collections.Generic;

namespace ConnectorService.Builders
{
    public class RabbitMQSenderBuilder
    {
        /// <summary>
        /// Build RabbitMQSender without individual channel name
        /// </summary>
        /// <param name="message">Message that would be placed towards predefined queue (Connector Config File -> RabbitMQResponseQueryName)</param>
        public RabbitMQSender Build(string message)
        {
            // Passes an empty response type and a null operation and correlation id; no queue
            // override is given, so the configured response queue is used.
            return new RabbitMQSender(GetMessageBrokerConnectionParams(), message, "", null, null);
        }


        /// <summary>
        /// Build RabbitMQSender with individual channel name
        /// </summary>
        /// <param name="message">Message that would be placed towards predefined queue (Connector Config File -> RabbitMQResponseQueryName)</param>
        /// <param name="responseQueueName">Queue that should recieve respond</param>
        /// <param name="operation">current request operation name (read, save, update)</param>
        /// <param name="correlationID">Request correlationId</param>
        /// <param name="responseType"> type of returned response (success, error etc). Constants.ProvisioningResultStatus.SUCCESS, Constants.ProvisioningResultStatus.ERROR, Constants.ProvisioningResultStatus.SYSTEM_ERROR, Constants.ProvisioningResultStatus.SYSTEM_WARNING</param>
        public RabbitMQSender Build(string message, string responseQueueName, string operation, string correlationID, string responseType)
        {
            // A null or blank responseQueueName falls back to the configured response queue.
            return new RabbitMQSender(GetMessageBrokerConnectionParams(responseQueueName), message, responseType, operation, correlationID);
        }

        public RabbitMQBroadcastSender BuildBroadcastSender(string message)
        {
            return new RabbitMQBroadcastSender(
                GetSenderBroadcastConnectionParams(),
                message
                );
        }

        public static RabbitMQConnectionParams GetSenderBroadcastConnectionParams()
        {
            // The same name is used both as the send queue and as the routing key on
            // CONNECTOR_EXCHANGE.
            var con = GetMessageBrokerConnectionParams("TestConnectorReplyQueue");
            con.ExchangeName = "CONNECTOR_EXCHANGE";
            con.RoutingKey = "TestConnectorReplyQueue";
            return con;
        }

        public static RabbitMQConnectionParams GetBroadcastConnectionParams(Guid guid)
        {
            var con = GetMessageBrokerConnectionParams();
            con.ExchangeName = "CONNECTOR_BROADCAST_EXCHANGE";
            // Read before SendQueueName is overwritten below, so it still holds the value built
            // from config; a value Q gives *.Q.*. Swapping the two lines would bind to the
            // broadcast queue's own name instead.
            con.RoutingKey = $"*.{con.SendQueueName}.*";
            con.Durable = false;
            con.Exclusive = false;
            con.AutoDelete = true;
            // The GUID makes the name unique per caller, BROADCAST_QUEUE_ followed by the guid
            // text; the flags above ask for a non-durable, auto-deleting queue.
            con.SendQueueName = "BROADCAST_QUEUE_" + guid.ToString();
            return con;
        }

        /// <summary>
        /// Get RabbitMQ connection parameters
        /// </summary>
        /// <param name="sendQueue">Queue that would recieve messages from this instance of the service</param>
        public static RabbitMQConnectionParams GetMessageBrokerConnectionParams(string sendQueue = null)
        {
            var configFileReader = new ConfigFileWorker(Constants.ConnectorName);
            var settingKeys = new List<string>
                {
                    "RabbitMQBrokerHost",
                    "RabbitMQBrokerUsername",
                    "RabbitMQBrokerPassword",
                    "RabbitMQBrokerVHostName",
                    "RabbitMQReceiveQueryName",
                    "RabbitMQResponseQueryName",
                    "RabbitMQBrokerPort",
                };
            var configFileValues = configFileReader.GetValues(settingKeys);

            // A null, empty or whitespace sendQueue leaves the configured response queue in place.
            if (!string.IsNullOrWhiteSpace(sendQueue))
            {
                configFileValues["RabbitMQResponseQueryName"] = sendQueue;
            }

            // Values are passed in this order: host, username, password, vhost, receive queue,
            // response queue, port.
            return new RabbitMQConnectionParams(
                configFileValues["RabbitMQBrokerHost"],
                configFileValues["RabbitMQBrokerUsername"],
                configFileValues["RabbitMQBrokerPassword"],
                configFileValues["RabbitMQBrokerVHostName"],
                configFileValues["RabbitMQReceiveQueryName"],
                configFileValues["RabbitMQResponseQueryName"],
                configFileValues["RabbitMQBrokerPort"]);
        }
    }
}
