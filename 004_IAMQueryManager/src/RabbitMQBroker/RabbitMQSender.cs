/*
 * Sends one message straight to a named queue. Each SendRequest opens a connection and channel,
 * publishes through the default exchange with ReceiveQueueName as the routing key, then disposes
 * both. The constructor validates its inputs, requires a RabbitMQConnectionParams and prepares the
 * headers once, so repeated sends publish identical messages.
 */
using IAMQueryManager.Interfaces;
using IAMQueryManager.RabbitMQBroker.Entities;
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Text;

namespace IAMQueryManager.RabbitMQBroker
{
    public class RabbitMQSender : ISender
    {
        private RabbitMQConnectionParams _connectionParams;
        private string _message;
        private Dictionary<string, object> _headers;
        private string _correlationID;

        /// <summary>
        /// Headers are built only when operation is non-blank, and responseType is then added even
        /// if it is null. Without an operation the message carries no headers and responseType is
        /// dropped. correlationID is set on send only when non-blank.
        /// </summary>
        public RabbitMQSender(IBrokerConnectionParams connectionParams, string message, string responseType, string operation = null, string correlationID = null)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message can not be null, RabbitMQSender ctor");
            }
            if (connectionParams == null)
            {
                throw new ArgumentNullException("connectionParams should be set for RabbitMQSender ctor");
            }

            _correlationID = correlationID;

            // Only a RabbitMQConnectionParams is accepted; any other implementation throws
            // ArgumentNullException.
            _connectionParams = connectionParams as RabbitMQConnectionParams ?? throw new ArgumentNullException("Can not cast connectionParams at RabbitMQSender ctor to RabbitMQConnectionParams");           
            _message = message;
            
            if (!string.IsNullOrWhiteSpace(operation))
            {
                _headers = new Dictionary<string, object>();
                _headers.Add(HeaderConstants.APIName, operation);
                _headers.Add(HeaderConstants.ResponseType, responseType);
            }
        }

        public void SendRequest()
        {
            if (string.IsNullOrWhiteSpace(_connectionParams.BrokerHost))
            {
                throw new ArgumentException("_connectionParams.BrokerHost should be set for RMQSender.SendRequest");
            }
            

            using (var connection = SetupConnectionFactory().CreateConnection())
            using (var channel = connection.CreateModel())
            {
                // Persistent is not set here, so these messages are not marked persistent, unlike
                // those from RabbitMQBroadcastSender.
                var properties = channel.CreateBasicProperties();
                properties.ContentType = "application/json";
                properties.ContentEncoding = "UTF8";
                properties.Headers = _headers;

                if (!string.IsNullOrWhiteSpace(_correlationID))
                {
                    properties.CorrelationId = _correlationID;
                }

                // The empty exchange name is the default exchange, which routes by queue name. The
                // message goes to the queue named ReceiveQueueName, or is dropped if no such queue
                // exists.
                channel.BasicPublish(string.Empty, _connectionParams.ReceiveQueueName ?? string.Empty, properties, Encoding.UTF8.GetBytes(_message));
            }
        }
        
        /// <summary>
        /// Username, password and virtual host override the ConnectionFactory defaults only when
        /// non-blank; host and port are always taken from the settings.
        /// </summary>
        private ConnectionFactory SetupConnectionFactory()
        {
            var connectionFactory = new ConnectionFactory()
            {
                HostName = _connectionParams.BrokerHost
            };

            if (!string.IsNullOrWhiteSpace(_connectionParams.BrokerUsername))
            {
                connectionFactory.UserName = _connectionParams.BrokerUsername;
            }

            if (!string.IsNullOrWhiteSpace(_connectionParams.BrokerPassword))
            {
                connectionFactory.Password = _connectionParams.BrokerPassword;
            }

            if (!string.IsNullOrWhiteSpace(_connectionParams.BrokerVirtualHost))
            {
                connectionFactory.VirtualHost = _connectionParams.BrokerVirtualHost;
            }

            connectionFactory.Port = _connectionParams.Port;

            return connectionFactory;
        }
    }
}
