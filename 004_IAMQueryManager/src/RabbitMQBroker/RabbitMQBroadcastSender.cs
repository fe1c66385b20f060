/*
 * Publishes one fixed message to the configured exchange. Each SendRequest call opens a fresh
 * connection and channel and disposes both once the publish returns. The message is marked
 * persistent and JSON-typed, and it carries an operation header of TestConnection plus a fixed
 * response-type header. Settings come from any IBrokerConnectionParams, and SetupConnectionFactory
 * turns them into a factory on every send.
 */
using IAMQueryManager.Interfaces;
using IAMQueryManager.RabbitMQBroker.Entities;
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Text;

namespace IAMQueryManager.RabbitMQBroker
{
    public class RabbitMQBroadcastSender : ISender
    {
        private IBrokerConnectionParams _connectionParams;
        private string _message;


        /// <summary>
        /// The fields are assigned before the checks, but a null message or null settings still
        /// throws ArgumentNullException, with the message checked first.
        /// </summary>
        public RabbitMQBroadcastSender(IBrokerConnectionParams connectionParams, string message)
        {
            _connectionParams = connectionParams;
            _message = message;

            if (_message == null)
            {
                throw new ArgumentNullException("message can not be null, RabbitMQSender ctor");
            }
            if (_connectionParams == null)
            {
                throw new ArgumentNullException("connectionParams should be set for RabbitMQSender ctor");
            }
        }

        public void SendRequest()
        {
            // A blank host fails here with ArgumentException before any connection is attempted.
            if (string.IsNullOrWhiteSpace(_connectionParams.BrokerHost))
            {
                throw new ArgumentException("_connectionParams.BrokerHost should be set for RMQSender.SendRequest");
            }

            // A new dictionary is built per call, so one publish's headers aren't shared with the
            // next.
            var headers = new Dictionary<string, object>();
            headers.Add(HeaderConstants.APIName, "TestConnection");
            headers.Add(HeaderConstants.ResponseType, "org.lornetix.idm.srvc.mngsys.dto.ConnectorReplyDto");

            using (var connection = SetupConnectionFactory().CreateConnection())
            using (var channel = connection.CreateModel())
            {
                var properties = channel.CreateBasicProperties();
                // Persistent delivery asks the broker to store the message on disk, so it survives
                // a restart once it sits in a durable queue.
                properties.Persistent = true;
                properties.ContentType = "application/json";
                properties.ContentEncoding = "UTF8";
                properties.Headers = headers;
                // A null RoutingKey is sent as the empty string, which matches queues bound with
                // an empty key, as RabbitMQReciverBroadcast binds when its own RoutingKey is null.
                channel.BasicPublish(_connectionParams.ExchangeName,_connectionParams.RoutingKey ?? string.Empty , properties, Encoding.UTF8.GetBytes(_message));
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
