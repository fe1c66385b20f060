/*
 * Tests the service end to end through a ServiceHarness: requests and their provisioning targets
 * are stored in the database, and a PowerShell script run by the service records each identity it
 * provisions. The first test checks the answers on the response queue, the record files and the
 * later removal of the stored rows. The second test rewrites settings while the service runs and
 * waits for log messages and queue consumers showing the receiver and broadcast reconnect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ConnectorDAL;
using ConnectorDAL.Entity;
using ConnectorDAL.Powershell;
using ConnectorDAL.ProcessingDatabase.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the tests of one named collection one after another, never in parallel with each
    /// other.
    /// </summary>
    [Collection("service")]
    public class WorkflowTests
    {
        /// <summary>
        /// Request holds Base64 of UTF-8 JSON with a single login attribute; the test script
        /// reverses exactly this encoding to recover the identity.
        /// </summary>
        private static string RequestData(string identity) => JsonConvert.SerializeObject(new ConnectorService.Entities.PowershellRequestData
        {
            Operation = "SAVE",
            ConnectorName = "WindowsServiceConnector",
            Request = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"attributes\":[{\"identityName\":\"login\",\"identityValue\":\"" + identity + "\",\"type\":\"USER\"}]}"))
        });

        /// <summary>
        /// Uses the harness's own DB connection string, so the row lands in the database the
        /// running service reads.
        /// </summary>
        private static void AddRequest(ServiceHarness service, string requestId, StatusTypes status, params ProvisioningTargets[] targets)
        {
            Cmdlets.Create<AddRequestCmdl>("ConnectionString", service.Settings["DBConnectionString"], "RequestId", requestId, "Status", status,
                "RequestTime", DateTime.Now, "Targets", targets.ToList(), "SourceType", ConnectorDAL.Entity.RequestSourceTypes.IAM).Invoke();
        }

        /// <summary>
        /// Passing responseData makes the target look already answered, as with the finished target
        /// used below.
        /// </summary>
        private static ProvisioningTargets Target(string identity, StatusTypes status, string responseData = null) =>
            new ProvisioningTargets { RequestData = RequestData(identity), StatusId = (int)status, ResponseData = responseData };

        [Fact]
        public void StoredRequestsAreProcessedAnsweredAndRemoved()
        {
            // A fresh GUID-named folder keeps record files from other runs out of the assertion
            // below.
            string runs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // Appends "identity isImmediate" to a file named after the identity, and writes an
            // error only for "fail", which should come back as that target's errorText.
            string script = "$data = $requestData | ConvertFrom-Json\n" +
                "$identity = ([Text.Encoding]::UTF8.GetString([Convert]::FromBase64String($data.Request)) | ConvertFrom-Json).attributes[0].identityValue\n" +
                "Add-Content -Path (Join-Path '" + runs + "' $identity) -Value \"$identity $isImmediate\"\n" +
                "if ($identity -eq 'fail') { Write-Error \"cannot provision $identity\" }\n";
            using (var service = new ServiceHarness(script))
            {
                service.Start();
                AddRequest(service, "opened", StatusTypes.Opened, Target("jdoe", StatusTypes.Opened), Target("fail", StatusTypes.Opened));
                // "done" is finished with a stored response, while "rest" is still open and must
                // be run.
                AddRequest(service, "partial", StatusTypes.PartiallyExecuted,
                    Target("done", StatusTypes.Finished, "{\"status\":\"Success\",\"identity\":\"done\"}"), Target("rest", StatusTypes.Opened));

                // Four targets give four answers; ToDictionary throws on a repeated identity, so a
                // duplicate answer fails the test.
                var responses = Enumerable.Range(0, 4).Select(i => JObject.Parse(Encoding.UTF8.GetString(service.Receive(service.Settings["RabbitMQResponseQueryName"]).Body.ToArray())))
                    .ToDictionary(r => (string)r["identity"], r => r);

                Assert.Equal("Success", (string)responses["jdoe"]["status"]);
                Assert.Equal("Failure", (string)responses["fail"]["status"]);
                Assert.Contains("cannot provision fail", (string)responses["fail"]["errorText"]);
                Assert.Equal("Success", (string)responses["done"]["status"]);
                Assert.Equal("Success", (string)responses["rest"]["status"]);
                // No "done" line means finished targets are not run again, yet they still get
                // answered; stored requests report $isImmediate as False.
                Assert.Equal(new[] { "fail False", "jdoe False", "rest False" }, Directory.GetFiles(runs).SelectMany(File.ReadAllLines).OrderBy(l => l));
                var repository = DatabaseManager.CreateProvisioningRepository(service.Settings["DBConnectionString"]);
                ServiceHarness.WaitFor(() => !repository.GetRequests().Any() && !repository.GetProvisioningTargets().Any(), 10, "the answered requests to be removed");
            }
        }

        [Fact]
        public void SettingsChangeReconnectsReceiverAndBroadcast()
        {
            using (var service = new ServiceHarness())
            {
                service.Start();
                string newQueue = service.Settings["RabbitMQReceiveQueryName"] + "-new";
                service.Settings["RabbitMQReceiveQueryName"] = newQueue;
                service.WriteSettings();
                service.WaitForLog("Subscribed on received event");
                ServiceHarness.WaitFor(() => service.Channel.QueueDeclarePassive(newQueue).ConsumerCount == 1, 10, "a consumer on " + newQueue);

                service.Settings["EnableDashboard"] = "false";
                service.WriteSettings();
                service.WaitForLog("Disconnected broadcast");

                service.Settings["EnableDashboard"] = "true";
                service.WriteSettings();
                // Needs two subscription entries in total, so re-enabling must log a new
                // subscription in addition to the earlier one.
                ServiceHarness.WaitFor(() => service.LogMessages().Count(m => m == "Subscribed on received broadcast event") == 2, 10, "the broadcast to reconnect");
                Assert.Contains("Reconnecting to message broadcast", service.LogMessages());
            }
        }
    }
}
