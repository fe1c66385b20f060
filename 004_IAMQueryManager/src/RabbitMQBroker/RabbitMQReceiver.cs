/*
 * Connects to RabbitMQ in its constructor and consumes the queue named by SendQueueName with
 * manual acknowledgement, one unacknowledged message at a time. Each delivery becomes a
 * ReceiveMessageArgs that carries this object as its IAck and is raised through RequestReceived.
 * The handler acks it, which calls back into Ack on the same channel. Connection and channel
 * events are reported as text through Notification, and Disconnect detaches the handlers and
 * closes the channel and connection.
 */
using IAMQueryManager.Entities.EventArguments;
using IAMQueryManager.Interfaces;
using IAMQueryManager.RabbitMQBroker.Entities;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;
using System.Text;

namespace IAMQueryManager.RabbitMQBroker
{
    public class RabbitMQReceiver : IReceiver<ReceiveMessageArgs>, IAck
    {
        /// <summary>
        /// The single channel used both for consuming and for acks; delivery tags belong to the
        /// channel that delivered them, so acks must go back on it.
        /// </summary>
        private IModel _channel;
        private IAutorecoveringConnection _connection;
        private ConnectionFactory _connectionFactory;
        private EventingBasicConsumer _consumer;
        private RabbitMQConnectionParams _brokerCredentials;
        

        public event EventHandler<ReceiveMessageArgs> RequestReceived;
        public event EventHandler<string> Notification;

        /// <summary>
        /// No null checks: both fields are set whenever the constructor returns, and they stay set
        /// after Disconnect.
        /// </summary>
        public bool IsOpen =>
         _connection.IsOpen && _channel.IsOpen;

        public RabbitMQReceiver(IBrokerConnectionParams connectionParams)
        {
            // Rejects both null and an IBrokerConnectionParams of another type, throwing
            // ArgumentNullException in either case.
            _brokerCredentials = connectionParams as RabbitMQConnectionParams ?? throw new ArgumentNullException("connectionParams should be set for RabbitMQSender ctor");


            if (_brokerCredentials == null)
            {
                throw new ArgumentNullException("Can not cast connectionParams at RabbitMQSender ctor to RabbitMQConnectionParams");
            }



            // Host and port are always applied; virtual host and credentials only when non-blank,
            // otherwise the factory keeps its defaults.
            _connectionFactory = new ConnectionFactory()
            {
                HostName = _brokerCredentials.BrokerHost
            };


            if (!string.IsNullOrWhiteSpace(_brokerCredentials.BrokerVirtualHost))
            {
                _connectionFactory.VirtualHost = _brokerCredentials.BrokerVirtualHost;
            }

            if (!string.IsNullOrWhiteSpace(_brokerCredentials.BrokerUsername))
            {
                _connectionFactory.UserName = _brokerCredentials.BrokerUsername;
            }

            if (!string.IsNullOrWhiteSpace(_brokerCredentials.BrokerPassword))
            {
                _connectionFactory.Password = _brokerCredentials.BrokerPassword;
            }


            
            _connectionFactory.Port = _brokerCredentials.Port;

            // The cast throws InvalidCastException if the created connection isn't an
            // IAutorecoveringConnection.
            _connection = (IAutorecoveringConnection)_connectionFactory.CreateConnection();
            // Hooked before the channel is opened, so shutdowns or blocks during the setup below
            // already reach Notification.
            _connection.ConnectionShutdown += Connection_ConnectionShutdown;
            _connection.ConnectionRecoveryError += Connection_ConnectionRecoveryError;
            _connection.ConnectionBlocked += Connection_ConnectionBlocked;
            _connection.ConnectionUnblocked += Connection_ConnectionUnblocked;
            _connection.RecoverySucceeded += Connection_RecoverySucceeded;
            _connection.CallbackException += Connection_CallbackException;

            // If channel creation, declare or consume fails, the connection is aborted so it isn't
            // left open, and the original exception is rethrown.
            try
            {
                _channel = _connection.CreateModel();

                _channel.CallbackException += Channel_CallbackException;

                // With prefetchCount 1, the broker sends the next message only after the current
                // one is acked, so a handler that never calls Ack stalls this consumer.
                _channel.BasicQos(prefetchSize: 0, prefetchCount: 1, global: false);

                // Declares the queue consumed below. If a queue of that name already exists with
                // different Durable, Exclusive, AutoDelete or Arguments, the broker rejects the
                // declare and closes the channel.
                _channel.QueueDeclare(_brokerCredentials.SendQueueName, _brokerCredentials.Durable, _brokerCredentials.Exclusive, _brokerCredentials.AutoDelete, _brokerCredentials.Arguments);



                _consumer = new EventingBasicConsumer(_channel);
                _consumer.Received += Consumer_Received;
                // With autoAck false, each message stays unacknowledged until Ack is called with
                // its delivery tag.
                _channel.BasicConsume(_brokerCredentials.SendQueueName, false, _consumer);
            }
            catch
            {
                _connection.Abort();
                throw;
            }
        }

        private void Channel_CallbackException(object sender, CallbackExceptionEventArgs e)
        {
            var msg = $"Broker Channel exception: {e.Exception.ToString()}";
            RaiseNotify(msg);
        }

        private void Connection_CallbackException(object sender, CallbackExceptionEventArgs e)
        {
            var msg = $"Broker Connection exception: {e.Exception.ToString()}";

            RaiseNotify(msg);
        }

        private void Connection_RecoverySucceeded(object sender, EventArgs e)
        {
            var msg = $"Broker Connection recovery succeeded";

            RaiseNotify(msg);
        }

        private void Connection_ConnectionUnblocked(object sender, EventArgs e)
        {
            var msg = $"Broker Connection unblocked";

            RaiseNotify(msg);
        }

        private void Connection_ConnectionBlocked(object sender, ConnectionBlockedEventArgs e)
        {
            var msg = $"Broker Connection blocked";

            RaiseNotify(msg);
        }

        private void Connection_ConnectionRecoveryError(object sender, ConnectionRecoveryErrorEventArgs e)
        {
            var msg = $"Broker Connection recovery error: {e.Exception.ToString()}";

            RaiseNotify(msg);
        }

        private void Connection_ConnectionShutdown(object sender, ShutdownEventArgs e)
        {
            var msg = $"Broker Connection shutdown: {e.ReplyText}, code {e.ReplyCode}";

            RaiseNotify(msg);
        }

        /// <summary>
        /// The null-conditional invoke drops notifications silently when nobody subscribes.
        /// </summary>
        private void RaiseNotify(string message)
        {
            Notification?.Invoke(this, message);
        }

        private void Consumer_Received(object sender, BasicDeliverEventArgs e)
        {
            HandleMessage(e);
        }

        /// <summary>
        /// Body and header values are decoded as UTF-8, and operation and type id are empty when
        /// their header is absent. Header values are read as byte arrays, so a value of another
        /// type becomes null through the as cast and GetString then throws.
        /// </summary>
        private void HandleMessage(BasicDeliverEventArgs e)
        {
            string typeId = "";
            var body = e.Body;
            var message = Encoding.UTF8.GetString(body.ToArray());
            var operation = (e.BasicProperties.Headers?.ContainsKey(HeaderConstants.APIName) ?? false) ? Encoding.UTF8.GetString(e.BasicProperties.Headers[HeaderConstants.APIName] as byte[]) : string.Empty;
            var replyTo = (!string.IsNullOrEmpty(e.BasicProperties.ReplyTo)) ? e.BasicProperties.ReplyTo : string.Empty;


            if (e.BasicProperties.Headers?.ContainsKey(HeaderConstants.ResponseType) ?? false)
            {
                typeId = Encoding.UTF8.GetString(e.BasicProperties.Headers[HeaderConstants.ResponseType] as byte[]);
            }

            // The reply-to overload is used only when ReplyTo is non-empty, so ReplyToUrl stays
            // null otherwise.
            var args = (!string.IsNullOrEmpty(replyTo)) ? new ReceiveMessageArgs(message, operation, replyTo, this, e.DeliveryTag) : new ReceiveMessageArgs(message, operation, this, e.DeliveryTag);

            // Whitespace-only correlation ids count as absent, leaving CorrelationID null.
            if (!string.IsNullOrWhiteSpace(e.BasicProperties.CorrelationId))
            {
                args.CorrelationID = e.BasicProperties.CorrelationId;
            }

            args.TypeId = typeId;

            // Handlers run synchronously inside the delivery callback; with no subscriber nothing
            // acks the message, and because prefetch is 1 no further deliveries arrive.
            if (RequestReceived != null)
            {
                RequestReceived(this, args);
            }
        }

        /// <summary>
        /// With multiple set to false, only this tag is acked, not every earlier unacknowledged
        /// one.
        /// </summary>
        public void Ack(ulong deliveryTag)
        {
            _channel.BasicAck(deliveryTag, false);
        }

        /// <summary>
        /// Returns the RabbitMQConnectionParams given to the constructor, typed as object.
        /// </summary>
        public object GetConnectionParameters()
        {
            return _brokerCredentials;
        }

        /// <summary>
        /// The consumer is unhooked first so no more RequestReceived events fire. The connection
        /// handlers are removed before Close, so the shutdown that Close causes isn't reported
        /// through Notification.
        /// </summary>
        public void Disconnect()
        {
            if (_consumer != null)
            {
                _consumer.Received -= Consumer_Received;
            }

            if (_channel != null)
            {
                _channel.Close();
            }

            if (_connection != null)
            {
                _connection.ConnectionShutdown -= Connection_ConnectionShutdown;
                _connection.ConnectionRecoveryError -= Connection_ConnectionRecoveryError;
                _connection.ConnectionBlocked -= Connection_ConnectionBlocked;
                _connection.ConnectionUnblocked -= Connection_ConnectionUnblocked;
                _connection.RecoverySucceeded -= Connection_RecoverySucceeded;
                _connection.CallbackException -= Connection_CallbackException;
            }

            if (_connection != null && _connection.IsOpen)
            {
                _connection.Close();
            }


        }
    }
}
