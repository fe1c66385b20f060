/*
 * Tests ResponderCmdl against an HTTP address on a local port. One test starts AuditService.exe
 * under mono at that address, sends a response with two child logs and checks the six lines the
 * service prints for what it stored. The other sends to a port with no listener and expects an
 * error record instead of output.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using IAMResponder;
using IAMResponder.CmdLets;
using Xunit;

namespace Tests
{
    public class ResponderTests
    {
        private static string FreeAddress()
        {
            // Port 0 lets the system pick a free loopback port, which is read back and then
            // released so the caller can use the address.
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
            var startInfo = new ProcessStartInfo("mono", "AuditService.exe " + address)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var server = Process.Start(startInfo))
            {
                try
                {
                    // Waiting for the first output line keeps the cmdlet from sending before the
                    // service listens.
                    Assert.StartsWith("Audit service listening", server.StandardOutput.ReadLine());
                    // A 60-character result is longer than the 50 characters the stored result
                    // shows, so the expected lines cut it to 50 while ExtendedResponse keeps all
                    // 60; the short result ok leaves ExtendedResponse empty.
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
                    // The service prints two lines for the log and two for each child, 2 + 2 * 2 =
                    // 6.
                    var stored = Enumerable.Range(0, 6).Select(i => server.StandardOutput.ReadLine().Trim()).ToList();
                    Assert.Equal(new[]
                    {
                        "log 1: action=ADD result=done", "log 1:   RequestId=r1",
                        "child: action=ADD result=ok", "child:   ExtendedResponse=",
                        "child: action=MODIFY result=" + longResult.Substring(0, 50), "child:   ExtendedResponse=" + longResult
                    }, stored);
                }
                finally
                {
                    // Kill is in finally so the service stops even when an assertion fails.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void SendConnector35ResponseWritesErrorWhenNothingListens()
        {
            var powershell = Cmdlets.Create<ResponderCmdl>("ResponseUrl", FreeAddress(), "RequestID", "r1");

            // With nothing listening the cmdlet writes a non-terminating error rather than
            // throwing, so Invoke returns no output.
            Assert.Empty(powershell.Invoke());
            Assert.Contains("EndpointNotFoundException", powershell.Streams.Error.Single().Exception.Message);
        }
    }
}
