/*
 * Processes one stored request. It loads the request and its unfinished targets, queues one
 * PowerShell run per target on the bulk processor base, and calls Run. SaveResponse then stores
 * each target's IAM response and Finished status. Repositories and workers come from the Autofac
 * container. The PowerShell worker is resolved once, shared by every task and disposed in Dispose.
 */
using System.Linq;
using Autofac;
using ConnectorDAL.Entity;
using ConnectorDAL.ProcessingDatabase.Models;
using ConnectorDAL.Repositories;
using ConnectorService.Entities;
using ConnectorService.Interfaces;
using Newtonsoft.Json;
using ProcessingTargetsCore;
using ProcessingTargetsCore.Interfaces;

namespace ConnectorService.Managers
{
    /// <summary>
    /// Runs the provisioning script for each open target of a stored request, MaxThreadCount at a time,
    /// and saves each target's response.
    /// </summary>
    public class ProcessingRequestManager : AbstractBulkPorcessor<ProvisioningTargets, ProvisioningResponse>, IProcessingRequestManager
    {
        private readonly IContainer _container;
        private readonly IPowershellWorker _psWorker;

        public ProcessingRequestManager(IContainer container, IServiceConfiguration configuration) : base(configuration)
        {
            _container = container;
            _psWorker = container.Resolve<IPowershellWorker>();
        }

        public RequestTargetsCollection RunProcessing(int id, string reguestGUID = null)
        {
            var repository = _container.Resolve<IProvisioningTargetsRepository>();
            Requests request = repository.GetRequest(id);
            if (request == null)
            {
                return null;
            }
            // Targets already Finished or Cancelled are skipped, so running the same request again
            // only processes the rest.
            var targets = repository.GetProvisioningTargets(id)
                .Where(t => t.StatusId != (int)StatusTypes.Finished && t.StatusId != (int)StatusTypes.Cancelled).ToList();
            string scriptPath = _container.Resolve<IConfigFileWorker>().PowershellScriptPath;
            foreach (var target in targets)
            {
                // Each task receives its own target as t; the script path is read once, before
                // queuing, so all tasks use the same path.
                AddTask(t => _psWorker.RunPowershellScriptv4(scriptPath, t.RequestData, false), SaveResponse, target);
            }
            // The returned collection wraps the same target objects that SaveResponse updates.
            Run();
            return new RequestTargetsCollection(request, targets);
        }

        private void SaveResponse(WorkCallback<ProvisioningResponse, ProvisioningTargets> callback)
        {
            // A task that threw becomes a failure response carrying the exception text, so that
            // target is still answered and marked Finished.
            var result = callback.Exception == null ? callback.Result
                : new ProvisioningResponse(ProvisioningResponse.StatusCodeType.failure, new System.Collections.Generic.List<string> { callback.Exception.ToString() });
            var target = callback.Param;
            var requestData = JsonConvert.DeserializeObject<PowershellRequestData>(target.RequestData);
            target.ResponseData = _container.Resolve<IIAMResponse>().GetResponse(requestData, result);
            target.StatusId = (int)StatusTypes.Finished;
            var repository = _container.Resolve<IProvisioningTargetsRepository>();
            repository.SetProvisioningResponse(target.Id, target.ResponseData);
            repository.SetProvisioningTargetStatus(target.Id, StatusTypes.Finished);
        }

        public void Dispose()
        {
            _psWorker.Dispose();
        }
    }
}
