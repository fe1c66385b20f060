/*
 * Sets up the environment for one service run. That means a private temp folder for the script and
 * database files, a broker connection with both topic exchanges declared, and settings whose queue
 * names carry a fresh GUID. WriteSettings writes the dictionary as WindowsServiceConnector.config
 * in the application's base directory, so a change to Settings takes effect only once it is
 * written before Start. Start and Stop call the service's OnStart and OnStop directly. The other
 * helpers poll the log database and the queues until a condition holds or a timeout passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ConnectorDAL;
using ConnectorDAL.LogDatabase;
using ConnectorDAL.LogDatabase.Models;
using RabbitMQ.Client;

namespace Tests
{
    // Starts and stops the connector service in this process, as mono-service does, with its settings
    // file in a folder of its own and RabbitMQ on 127.0.0.1.
    class ServiceHarness : ConnectorService.ConnectorService
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly Dictionary<string, string> Settings;
        /// <summary>
        /// The connection is opened in the field initializer, so constructing a harness throws when
        /// no broker answers on 127.0.0.1.
        /// </summary>
        public readonly IConnection Broker = new ConnectionFactory { HostName = "127.0.0.1" }.CreateConnection();
        public readonly IModel Channel;

        public ServiceHarness(string script = "")
        {
            Directory.CreateDirectory(Folder);
            // Folder is set by its initializer before this body runs, so ScriptPath is usable
            // here; an empty script is written when none is given.
            File.WriteAllText(ScriptPath, script);
            Channel = Broker.CreateModel();
            // Both exchanges are declared as durable topic exchanges; declaring them again on
            // later runs with the same arguments changes nothing.
            Channel.ExchangeDeclare("CONNECTOR_BROADCAST_EXCHANGE", ExchangeType.Topic, true);
            Channel.ExchangeDeclare("CONNECTOR_EXCHANGE", ExchangeType.Topic, true);
            string id = Guid.NewGuid().ToString("N");
            Settings = new Dictionary<string, string>
            {
                { "RabbitMQBrokerHost", "127.0.0.1" }, { "RabbitMQBrokerUsername", "guest" }, { "RabbitMQBrokerPassword", "guest" },
                { "RabbitMQReceiveQueryName", "requests-" + id }, { "RabbitMQResponseQueryName", "responses-" + id },
                { "DBConnectionString", "Data Source=" + Path.Combine(Folder, "Processing.sdf") },
                { "DBLogConnectionString", "Data Source=" + Path.Combine(Folder, "Log.sdf") },
                { "ProvisioningScriptPath", ScriptPath }, { "DBChecksIntervalSec", "1" }, { "MaxThreadCount", "2" },
                { "SaveDebugLogEnabled", "true" }, { "EnableDashboard", "true" }, { "IsExecutedImmediate", "true" }
            };
            WriteSettings();
            Channel.QueueDeclare(Settings["RabbitMQResponseQueryName"], true, false, false, null);
        }

        public string ScriptPath => Path.Combine(Folder, "provisioning.ps1");

        public void WriteSettings()
        {
            var file = new StringBuilder("<configuration><appSettings>");
            foreach (var setting in Settings)
            {
                // SecurityElement.Escape escapes ampersands, angle brackets and quotes so every
                // value stays valid inside the XML attribute.
                file.Append($"<add key=\"{setting.Key}\" value=\"{System.Security.SecurityElement.Escape(setting.Value)}\" />");
            }
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WindowsServiceConnector.config"), file.Append("</appSettings></configuration>").ToString());
        }

        public void Start() => OnStart(null);

        /// <summary>
        /// new hides ServiceBase.Stop, so tests reach OnStop without a service controller.
        /// </summary>
        public new void Stop() => OnStop();

        public List<string> LogMessages()
        {
            using (var context = new LogContext(Settings["DBLogConnectionString"]))
            {
                return context.Select<Log>("select * from Log", null).Select(l => l.EventData).ToList();
            }
        }

        public void WaitForLog(string message, int seconds = 30)
        {
            WaitFor(() => LogMessages().Any(m => m.Contains(message)), seconds, "log entry " + message);
        }

        public static void WaitFor(Func<bool> condition, int seconds, string what)
        {
            // The condition is tested before each 200 ms sleep, so an early success returns at
            // once; a 10-second wait makes about 50 attempts before the TimeoutException.
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(200))
            {
                if (DateTime.Now > end) throw new TimeoutException("Timed out waiting for " + what);
            }
        }

        public BasicGetResult Receive(string queue, int seconds = 60)
        {
            BasicGetResult result = null;
            // BasicGet with autoAck true removes the message from the queue as it is fetched, so
            // each call returns the next message.
            WaitFor(() => (result = Channel.BasicGet(queue, true)) != null, seconds, "a message on " + queue);
            return result;
        }

        /// <summary>
        /// Header values arrive as byte arrays and are decoded as UTF-8; a missing header throws
        /// from the dictionary lookup.
        /// </summary>
        public static string Header(BasicGetResult message, string name) => Encoding.UTF8.GetString((byte[])message.BasicProperties.Headers[name]);

        public void Publish(string exchange, string routingKey, string body, Action<IBasicProperties> setProperties = null)
        {
            var properties = Channel.CreateBasicProperties();
            setProperties?.Invoke(properties);
            Channel.BasicPublish(exchange, routingKey, properties, Encoding.UTF8.GetBytes(body));
        }

        protected override void Dispose(bool disposing)
        {
            // OnStop runs only while _container is set, and the broker connection is closed before
            // the base disposal.
            if (_container != null) Stop();
            Broker.Dispose();
            base.Dispose(disposing);
        }
    }
}
