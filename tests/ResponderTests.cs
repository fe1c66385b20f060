using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AuditService;
using IAMResponder;
using IAMResponder.CmdLets;
using Xunit;

namespace Tests
{
    public class ResponderTests
    {
        private static string FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}/audit";
        }

        [Fact]
        public void SendConnector35ResponseStoresLogWithChildLogs()
        {
            string address = FreeAddress();
            var store = new AuditLogStore();
            var host = AuditLogStore.Start(store, address);
            try
            {
                string longResult = new string('x', 60);
                var childLogs = new List<Hashtable>
                {
                    new Hashtable { { "childLog.Action", "ADD" }, { "childLog.Result", "ok" } },
                    new Hashtable { { "childLog.Action", "MODIFY" }, { "childLog.Result", longResult } }
                };
                var response = Cmdlets.Invoke<ResponderCmdl, Response>("ResponseUrl", address, "RequestID", "r1",
                    "LogActionType", ActionType.ADD, "RequestResultMessage", "done", "ChildLogs", childLogs);

                Assert.True(response.Success);
                Assert.Equal(ResponseStatus.Success, response.ResponseStatus);
                Assert.Equal("1", response.ResponseValue);
                var log = store.Logs.Single();
                Assert.Equal("ADD", log.action);
                Assert.Equal("done", log.result);
                Assert.Equal("r1", log.customRecords.Single(r => r.key == "RequestId").value);
                Assert.Equal(new[] { "ADD", "MODIFY" }, log.childLogs.Select(c => c.action));
                Assert.Equal(longResult.Substring(0, 49), log.childLogs[1].result);
                Assert.Equal(longResult, log.childLogs[1].customRecords.Single(r => r.key == "ExtendedResponse").value);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void SendConnector35ResponseWritesErrorWhenNothingListens()
        {
            var powershell = Cmdlets.Create<ResponderCmdl>("ResponseUrl", FreeAddress(), "RequestID", "r1");

            Assert.Empty(powershell.Invoke());
            Assert.Contains("EndpointNotFoundException", powershell.Streams.Error.Single().Exception.Message);
        }
    }
}
