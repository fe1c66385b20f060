/*
 * Drives the connector service in this process through ServiceHarness against a RabbitMQ broker on
 * 127.0.0.1. It checks the effects on the broker, on the database files and on the log database.
 * Start must create the processing database and the provisioning script and attach one consumer to
 * the receive queue, and Stop must remove that consumer. Provisioning requests carrying ReplyTo
 * and CorrelationId are run through a PowerShell script and answered on the reply queue. Broadcast
 * connection tests are answered on CONNECTOR_EXCHANGE, while the configuration checks, the timer
 * interval and the installer's names are tested without messaging.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using Xunit;

namespace Tests
{
    // The service tests share the settings file in the test folder, so they run one at a time.
    [CollectionDefinition("service", DisableParallelization = true)]
    public class ServiceCollection { }

    [Collection("service")]
    public class ConnectorServiceTests
    {
        /// <summary>
        /// Reads the service's $requestData JSON and base64-decodes its Request field back into the
        /// published request. It writes an error when the first attribute's identityValue is fail,
        /// which is what turns the second request into a Failure reply.
        /// </summary>
        private const string Script =
            "$data = $requestData | ConvertFrom-Json\n" +
            "$request = [Text.Encoding]::UTF8.GetString([Convert]::FromBase64String($data.Request)) | ConvertFrom-Json\n" +
            "if ($request.attributes[0].identityValue -eq 'fail') { Write-Error \"cannot provision $($request.attributes[0].identityValue)\" }\n";

        /// <summary>
        /// The metaData password is secret so the provisioning test can check at its end that it
        /// never reaches the log.
        /// </summary>
        private static string Request(string identity) =>
            "{\"parentAuditLogId\":\"audit-1\",\"attributes\":[{\"identityName\":\"login\",\"identityValue\":\"" + identity + "\",\"type\":\"USER\"," +
            "\"metaData\":{\"requestID\":\"r1\",\"managedSystemId\":\"ms-1\",\"password\":\"secret\"}}]}";

        [Fact]
        public void StartCreatesDatabasesAndScriptConsumesQueuesAndStopDisconnects()
        {
            using (var service = new ServiceHarness())
            {
                // Removing the script before Start shows that Start writes the script file itself
                // when it is missing.
                File.Delete(service.ScriptPath);
                service.Start();

                Assert.True(File.Exists(Path.Combine(service.Folder, "Processing.sdf")));
                Assert.True(File.Exists(service.ScriptPath));
                service.WaitForLog("Service successfully started");
                Assert.Contains("Subscribed on received broadcast event", service.LogMessages());
                string receiveQueue = service.Settings["RabbitMQReceiveQueryName"];
                // QueueDeclarePassive reads the queue's counters without changing it; one consumer
                // means Start subscribed once on the receive queue.
                Assert.Equal(1u, service.Channel.QueueDeclarePassive(receiveQueue).ConsumerCount);

                service.Stop();

                Assert.Equal(0u, service.Channel.QueueDeclarePassive(receiveQueue).ConsumerCount);
                Assert.Contains("Disconnected broadcast", service.LogMessages());
            }
        }

        [Fact]
        public void StartFailsWhenTheChecksFail()
        {
            using (var service = new ServiceHarness())
            {
                // The service reads its settings from the file, so the change must be written out
                // before Start; an empty script path makes Start throw CheckArgumentException.
                service.Settings["ProvisioningScriptPath"] = "";
                service.WriteSettings();

                Assert.Throws<ConnectorService.Exceptions.CheckArgumentException>(() => service.Start());
            }
        }

        [Fact]
        public void TimerIntervalIsReadInSeconds()
        {
            using (var service = new ServiceHarness())
            {
                service.Settings["DBChecksIntervalSec"] = "30";
                service.WriteSettings();
                // The timer is built directly, without starting the service, on a log repository
                // for the harness's log database.
                var timer = new ConnectorService.ServiceTimer(ConnectorDAL.DatabaseManager.CreateLogRepository(service.Settings["DBLogConnectionString"]));

                // The worker gets the same name as the settings file the harness writes, and the
                // value of 30 seconds becomes 30 * 1000 = 30000 ms.
                timer.ApplyTimerInterval(new ConnectorConfigurator.Workers.ConfigFileWorker("WindowsServiceConnector"));

                Assert.Equal(30000, timer.Interval);
            }
        }

        [Fact]
        public void InstallerNamesTheServiceFromTheServiceConfiguration()
        {
            // No harness is needed here; Single requires the installer to hold exactly one
            // ServiceInstaller.
            var installer = new ConnectorService.ProjectInstaller().Installers.OfType<ServiceInstaller>().Single();

            Assert.Equal("ConnectorService", installer.ServiceName);
            Assert.Equal("Performs connector operations for WindowsServiceConnector", installer.Description);
        }

        [Fact]
        public void ProvisioningRequestIsAnsweredWithScriptResult()
        {
            using (var service = new ServiceHarness(Script))
            {
                service.Start();
                // QueueDeclare with no arguments makes a server-named, exclusive, auto-delete
                // queue for the replies.
                string replyQueue = service.Channel.QueueDeclare().QueueName;

                foreach (var identity in new[] { "jdoe", "fail" })
                {
                    // The default exchange routes by queue name, so this delivers straight to the
                    // receive queue; jdoe is sent before fail, and the receives below expect the
                    // replies in that order.
                    service.Publish("", service.Settings["RabbitMQReceiveQueryName"], Request(identity), p =>
                    {
                        // The headers select the SAVE operation and the request type; the reply
                        // must carry the same API_NAME and the matching response type.
                        p.Headers = new System.Collections.Generic.Dictionary<string, object> { { "API_NAME", "SAVE" }, { "__TypeId__", "SaveGroupProvisioningConnectorRequest" } };
                        p.ReplyTo = replyQueue;
                        p.CorrelationId = "corr-" + identity;
                    });
                }

                var success = service.Receive(replyQueue);
                Assert.Equal("corr-jdoe", success.BasicProperties.CorrelationId);
                Assert.Equal("SAVE", ServiceHarness.Header(success, "API_NAME"));
                Assert.Equal("SaveGroupProvisioningConnectorResponse", ServiceHarness.Header(success, "__TypeId__"));
                var body = JObject.Parse(Encoding.UTF8.GetString(success.Body.ToArray()));
                Assert.Equal("Success", (string)body["status"]);
                Assert.Equal("jdoe", (string)body["identity"]);
                Assert.Equal("USER", (string)body["objectType"]);
                Assert.Equal("ms-1", (string)body["managedSystemId"]);
                Assert.Equal("WindowsServiceConnector", (string)body["applicationId"]);
                Assert.Equal("audit-1", (string)body["parentAuditLogId"]);

                // The script's Write-Error text ends up in errorText, with errorCode
                // Change_Operation_Failed.
                var failure = JObject.Parse(Encoding.UTF8.GetString(service.Receive(replyQueue).Body.ToArray()));
                Assert.Equal("Failure", (string)failure["status"]);
                Assert.Equal("Change_Operation_Failed", (string)failure["errorCode"]);
                Assert.Contains("cannot provision fail", (string)failure["errorText"]);
                // A message count of zero shows both requests were taken off the receive queue.
                Assert.Equal(0u, service.Channel.QueueDeclarePassive(service.Settings["RabbitMQReceiveQueryName"]).MessageCount);
                Assert.DoesNotContain(service.LogMessages(), m => m.Contains("secret"));
            }
        }

        [Fact]
        public void ConnectionTestBroadcastIsAnswered()
        {
            using (var service = new ServiceHarness())
            {
                service.Start();
                string replyQueue = service.Channel.QueueDeclare().QueueName;
                // The service publishes its connection-test reply to CONNECTOR_EXCHANGE with
                // routing key TestConnectorReplyQueue, so this binding makes it arrive in the
                // reply queue.
                service.Channel.QueueBind(replyQueue, "CONNECTOR_EXCHANGE", "TestConnectorReplyQueue");
                // The broadcast exchange is a topic exchange; with receive queue requests-abc the
                // key is any.requests-abc.any, which the service's binding must match.
                string routingKey = "any." + service.Settings["RabbitMQReceiveQueryName"] + ".any";

                // The first broadcast lacks managedSystem and gets no reply, only the deserialize
                // error awaited at the end, so the first message read answers the second
                // broadcast.
                service.Publish("CONNECTOR_BROADCAST_EXCHANGE", routingKey, "{\"other\":1}");
                service.Publish("CONNECTOR_BROADCAST_EXCHANGE", routingKey, "{\"managedSystem\":{\"id\":\"ms-1\",\"connectorId\":\"c-1\"}}");

                var reply = JObject.Parse(Encoding.UTF8.GetString(service.Receive(replyQueue).Body.ToArray()));
                Assert.Equal("Ok", (string)reply["status"]);
                Assert.Equal("ms-1", (string)reply["managedSystemId"]);
                Assert.Equal("c-1", (string)reply["connectorId"]);
                Assert.Equal("WindowsServiceConnector", (string)reply["applicationId"]);
                Assert.False(string.IsNullOrEmpty((string)reply["host"]));
                service.WaitForLog("Broadcast deserialize error: System.Exception: object is null");
            }
        }
    }
}
