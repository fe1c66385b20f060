/*
 * Holds the settings for one RabbitMQ connection and the queues and exchange used over it.
 * RabbitMQSender and RabbitMQReceiver require their IBrokerConnectionParams to be this concrete
 * type. The string constructor validates raw settings and parses the port, and the copy
 * constructor clones another instance field by field. Equals and GetHashCode let two instances
 * describing the same endpoint and queues count as one.
 */
using IAMQueryManager.Interfaces;
using System;
using System.Collections.Generic;

namespace IAMQueryManager.RabbitMQBroker.Entities
{
    public class RabbitMQConnectionParams : IBrokerConnectionParams
    {
        /// <summary>
        /// Default for Durable, so queues declared from these settings survive a broker restart
        /// unless Durable is set to false.
        /// </summary>
        public const bool AreMessagesPresistant = true;

        public string BrokerHost { get; set; }

        public string BrokerUsername { get; set; }

        public string BrokerPassword { get; set; }

        public string BrokerVirtualHost { get; set; }

        public string SendQueueName { get; set; }

        /// <summary>
        /// Only the constructors set this; callers can't change it afterwards.
        /// </summary>
        public string ReceiveQueueName { get; private set; }

        public string ExchangeName { get; set; }

        public string RoutingKey { get; set; }

        public int Port { get; set; }

        public bool Exclusive { get; set; }

        public bool AutoDelete { get; set; }

        /// <summary>
        /// Passed as the queue declare arguments; the string constructor leaves it null and only
        /// the copy constructor sets it.
        /// </summary>
        public Dictionary<string, object> Arguments { get; private set; }

        public bool Durable { get; set; } = AreMessagesPresistant;

        /// <summary>
        /// Needs a non-blank host and at least one non-blank queue name. Username, password and
        /// virtual host may be null or blank, and the connection factories then keep their own
        /// defaults. ExchangeName and RoutingKey stay null until the caller sets them.
        /// </summary>
        public RabbitMQConnectionParams(string host, string username, string password, string virtualHost, string sendQueueName, string receiveQueueName, string port)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentException("host parameter should be set at RabbitMQConnectionParams ctor");
            }
            // Fails only when both names are blank, e.g. send queue null and receive queue "  "; a
            // send-only or receive-only setup passes.
            if (string.IsNullOrWhiteSpace(sendQueueName) && string.IsNullOrWhiteSpace(receiveQueueName))
            {
                throw new ArgumentException("Either sendQueueName or receiveQueueName parameter should be set at RabbitMQConnectionParams ctor");
            }

            BrokerHost = host;
            BrokerUsername = username;
            BrokerPassword = password;
            BrokerVirtualHost = virtualHost;
            SendQueueName = sendQueueName;
            ReceiveQueueName = receiveQueueName;

            // Text that doesn't parse as an int, including null or empty, falls back to 5672, the
            // standard AMQP port; "5673" gives 5673.
            int tempPort;
            if(int.TryParse(port, out tempPort))
            {
                Port = tempPort;
            }
            else
            {
                Port = 5672;
            }
        }

        /// <summary>
        /// Clone constructor: the source must be a RabbitMQConnectionParams, so null or any other
        /// implementation throws a plain Exception before anything is copied.
        /// </summary>
        public RabbitMQConnectionParams(IBrokerConnectionParams connectionParams)
        {
            var paramz = connectionParams as RabbitMQConnectionParams;

            if (paramz == null)
            {
                throw new Exception("Can not cast params at RabbitMQConnectionParams ctor");
            }

            BrokerHost = paramz.BrokerHost;
            BrokerPassword = paramz.BrokerPassword;
            BrokerUsername = paramz.BrokerUsername;
            BrokerVirtualHost = paramz.BrokerVirtualHost;
            ReceiveQueueName = paramz.ReceiveQueueName;
            SendQueueName = paramz.SendQueueName;
            ExchangeName = paramz.ExchangeName;
            RoutingKey = paramz.RoutingKey;
            Exclusive = paramz.Exclusive;
            AutoDelete = paramz.AutoDelete;
            Durable = paramz.Durable;
            // Copies the reference, so the clone and the source share one Arguments dictionary.
            Arguments = paramz.Arguments;

            Port = connectionParams.Port;
        }

        /// <summary>
        /// Two instances match when host, username, password and virtual host agree ignoring case,
        /// and both queue names and the port agree exactly. For example, host "Rabbit" vs "rabbit"
        /// matches, but send queue "Q" vs "q" doesn't. Exchange, routing key, queue flags and
        /// Arguments are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var paramz = obj as RabbitMQConnectionParams;

            if(paramz == null)
            {
                return false;
            }

            return string.Equals(BrokerHost, paramz.BrokerHost, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(BrokerUsername, paramz.BrokerUsername, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(BrokerPassword, paramz.BrokerPassword, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(BrokerVirtualHost, paramz.BrokerVirtualHost, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(SendQueueName, paramz.SendQueueName, StringComparison.Ordinal)
                && string.Equals(ReceiveQueueName, paramz.ReceiveQueueName, StringComparison.Ordinal)
                && Port == paramz.Port;
        }

        /// <summary>
        /// The ?? binds looser than +, so this hashes BrokerHost when it isn't null and otherwise
        /// the username alone. Equals compares both ignoring case, so equal instances get equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(BrokerHost ?? string.Empty+BrokerUsername);
        }
    }
}
