/*
 * Exercises the connector data layer against SQL Server Compact database files. Requests are added
 * through the AddRequestCmdl cmdlet and then read, updated and removed through the provisioning
 * repository. Log writes go through the log repository and are checked with raw selects on a
 * LogContext. Each test instance gets its own database path in the temp folder, and xUnit creates
 * a fresh instance per test, so tests never see each other's rows. The last test checks that an
 * insert over the database size limit surfaces as DataBaseMemorySizeException and leaves nothing
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation;
using ConnectorDAL;
using ConnectorDAL.Common;
using ConnectorDAL.Entity;
using ConnectorDAL.LogDatabase;
using ConnectorDAL.LogDatabase.Models;
using ConnectorDAL.Powershell;
using ConnectorDAL.ProcessingDatabase.Models;
using Xunit;

namespace Tests
{
    public class ConnectorDALTests
    {
        /// <summary>
        /// The file name is a new GUID, so the path starts out with no database file.
        /// </summary>
        private readonly string _connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sdf");

        private static List<ProvisioningTargets> Targets(params string[] requestData)
        {
            // Every target starts Opened, like the request status in AddRequest; called with no
            // data it gives an empty target list.
            return requestData.Select(data => new ProvisioningTargets { RequestData = data, StatusId = (int)StatusTypes.Opened }).ToList();
        }

        private Requests AddRequest(string requestId, params string[] requestData)
        {
            // Parameters go to Cmdlets.Create as name and value pairs; the cmdlet's single output
            // must be true before the stored row is looked up, and Single fails the test if
            // RequestId was stored zero or several times.
            var output = Cmdlets.Create<AddRequestCmdl>("ConnectionString", _connectionString, "RequestId", requestId, "Status", StatusTypes.Opened,
                "RequestTime", new DateTime(2026, 12, 18, 10, 0, 0), "ResponseAddress", "replies", "Targets", Targets(requestData),
                "SourceType", ConnectorDAL.Entity.RequestSourceTypes.IAM).Invoke();
            Assert.True((bool)output.Single().ImmediateBaseObject);
            return DatabaseManager.CreateProvisioningRepository(_connectionString).GetRequests().Single(r => r.RequestId == requestId);
        }

        [Fact]
        public void AddRequestsCreatesDatabaseAndStoresRequestWithTargets()
        {
            var request = AddRequest("r1", "{\"a\":1}", "{\"b\":2}");

            var repository = DatabaseManager.CreateProvisioningRepository(_connectionString);
            Assert.Equal(new[] { "r1" }, repository.GetRequests(StatusTypes.Opened).Select(r => r.RequestId));
            Assert.Equal("replies", request.ResponseAddress);
            Assert.Equal(new DateTime(2026, 12, 18, 10, 0, 0), request.RequestTime);
            // The request keeps its source as an id, so it is compared with the id the repository
            // resolves for the name IAM.
            Assert.Equal(repository.GetSourceIdByName("IAM").Id, request.RequestSourceId);
            var targets = repository.GetProvisioningTargets(request.Id).ToList();
            Assert.Equal(new[] { "{\"a\":1}", "{\"b\":2}" }, targets.Select(t => t.RequestData));
            Assert.All(targets, t => Assert.Equal((int)StatusTypes.Opened, t.StatusId));
        }

        [Fact]
        public void AddRequestsRejectsEmptyConnectionString()
        {
            var powershell = Cmdlets.Create<AddRequestCmdl>("ConnectionString", "", "RequestId", "r1", "Status", StatusTypes.Opened,
                "RequestTime", DateTime.Now, "Targets", Targets(), "SourceType", ConnectorDAL.Entity.RequestSourceTypes.IAM);

            // A terminating error from the cmdlet reaches the caller of Invoke as a
            // CmdletInvocationException wrapping the ArgumentException, and the same exception is
            // also recorded in the error stream.
            var ex = Assert.Throws<CmdletInvocationException>(() => powershell.Invoke());
            Assert.IsType<ArgumentException>(ex.InnerException);
            Assert.IsType<ArgumentException>(powershell.Streams.Error.Single().Exception);
        }

        [Fact]
        public void StatusesAndResponsesAreSetAndReadBack()
        {
            var request = AddRequest("r1", "{}", "{}");
            var repository = DatabaseManager.CreateProvisioningRepository(_connectionString);
            var target = repository.GetProvisioningTargets(request.Id).First();

            Assert.True(repository.SetRequestStatus(request.Id, StatusTypes.PartiallyExecuted));
            Assert.True(repository.SetProvisioningTargetStatus(target.Id, StatusTypes.Finished));
            Assert.True(repository.SetProvisioningResponse(target.Id, "{\"status\":\"Success\"}"));

            // Moving the request to PartiallyExecuted takes it out of the Opened query, so a
            // status filter matches only the current status.
            Assert.Empty(repository.GetRequests(StatusTypes.Opened));
            Assert.Equal(request.Id, repository.GetRequests(StatusTypes.PartiallyExecuted).Single().Id);
            var stored = repository.GetProvisioningTargets(request.Id).Single(t => t.Id == target.Id);
            Assert.Equal((int)StatusTypes.Finished, stored.StatusId);
            Assert.Equal("{\"status\":\"Success\"}", stored.ResponseData);
        }

        [Fact]
        public void RemovingRequestRemovesItsTargets()
        {
            var removed = AddRequest("r1", "{}", "{}");
            var kept = AddRequest("r2", "{}");
            var repository = DatabaseManager.CreateProvisioningRepository(_connectionString);

            // Only one of r1's two targets is removed explicitly; the final assertion shows that
            // removing the request also took its other target while r2's single target stays.
            Assert.True(repository.RemoveProvisioningTarget(repository.GetProvisioningTargets(removed.Id).First().Id));
            Assert.True(repository.RemoveRequest(removed.Id));

            Assert.Null(repository.GetRequest(removed.Id));
            Assert.Equal(new[] { kept.Id }, repository.GetProvisioningTargets().Select(t => t.RequestId));
        }

        [Fact]
        public void AddLogCreatesEventTypeOnceAndReusesIt()
        {
            var repository = DatabaseManager.CreateLogRepository(_connectionString);

            Assert.True(repository.AddLog("first", "Info", "source", "guid"));
            // A null fourth argument is accepted; the second Info log must reuse the EventTypes
            // row made by the first, so Single finds exactly one row.
            Assert.True(repository.AddLog("second", "Info", "source", null));

            using (var context = new LogContext(_connectionString))
            {
                var eventType = context.Select<EventTypes>("select * from EventTypes", null).Single();
                Assert.Equal("Info", eventType.EventType);
                var logs = context.Select<Log>("select * from Log", null).ToList();
                Assert.Equal(new[] { "first", "second" }, logs.Select(l => l.EventData));
                Assert.All(logs, l => Assert.Equal(eventType.Id, l.EventTypeId));
            }
        }

        [Fact]
        public void DatabaseTooBigBecomesDataBaseMemorySizeExceptionAndRollsBack()
        {
            // Max Database Size is SQL Server Compact's limit in megabytes, so 1 caps the file at
            // 1 MB and a payload of 2 * 1024 * 1024 characters cannot fit.
            var connectionString = _connectionString + ";Max Database Size=1";
            var repository = DatabaseManager.CreateProvisioningRepository(connectionString);
            var request = new Requests { RequestId = "big", RequestTime = DateTime.Now, StatusId = 1, RequestSourceId = 1 };

            Assert.Throws<DataBaseMemorySizeException>(() => repository.AddRequestData(request, Targets(new string('x', 2 * 1024 * 1024))));
            // No request row survives, so the request and its targets were rolled back together.
            Assert.Empty(repository.GetRequests());
        }
    }
}
