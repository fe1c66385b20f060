/*
 * Storage for provisioning requests and their targets in the processing database.
 * ProcessingRequestManager reads a request and its targets by request id. It then records each
 * target's response and status by target ID.
 */
using System.Collections.Generic;
using ConnectorDAL.Entity;
using ConnectorDAL.ProcessingDatabase.Models;

namespace ConnectorDAL.Repositories
{
    public interface IProvisioningTargetsRepository
    {
        bool AddRequestData(Requests request, IEnumerable<ProvisioningTargets> targets);
        bool RemoveProvisioningTarget(int ID);
        Requests GetRequest(int id);
        IEnumerable<Requests> GetRequests(StatusTypes requestStatus);
        IEnumerable<Requests> GetRequests();
        bool RemoveRequest(int id);
        bool SetProvisioningResponse(int ID, string responseData);
        bool SetRequestStatus(int id, StatusTypes requestStatus);
        IEnumerable<ProvisioningTargets> GetProvisioningTargets();
        IEnumerable<ProvisioningTargets> GetProvisioningTargets(int id);
        void TestConnection();
        bool SetProvisioningTargetStatus(int ID, StatusTypes requestStatus);
        /// <summary>
        /// Returns the processing database's RequestSourceTypes model, not the ConnectorDAL.Entity
        /// enum of the same name.
        /// </summary>
        ProcessingDatabase.Models.RequestSourceTypes GetSourceIdByName(string name);
        Statuses GetStatusByName(StatusTypes name);
    }
}
