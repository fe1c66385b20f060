/*
 * Runs startup checks in a fixed order: the provisioning database, then the log database, then the
 * provisioning script path. The first failure is written to the system event log and rethrown as
 * CheckArgumentException wrapping the cause, which skips the remaining checks. A configured script
 * file that is missing is created from an embedded resource instead of failing.
 */
using ConnectorConfigurator.Workers;
using ConnectorDAL.Repositories;
using ConnectorService.Exceptions;
using ConnectorService.Interfaces;
using ConnectorService.Properties;
using ConnectorService.Workers;
using System;
using System.Diagnostics;
using System.IO;

namespace ConnectorService
{
    public class ServiceChecker : IChecker
    {
        private ConfigFileWorker _configWorker;
        private IProvisioningTargetsRepository _provisioningTargetsRepository;
        private ILogRepository _logRepository;

        public ServiceChecker(IProvisioningTargetsRepository provisioningTargetsRepository, ILogRepository logRepository, ConfigFileWorker configWorker)
        {
            _provisioningTargetsRepository = provisioningTargetsRepository ?? throw new ArgumentNullException("IProvisioningTargetsRepository can not be null");
            _logRepository = logRepository ?? throw new ArgumentNullException("ILogRepository can not be null");
            _configWorker = configWorker ?? throw new ArgumentNullException("ConfigFileWorker can not be null");
        }

        public void Check()
        {
            #region DB
            try
            {
                _provisioningTargetsRepository.TestConnection();
            }
            catch (Exception ex)
            {
                string error = string.Format("Unable to connect to ConnectorService database. Service can not be started. Error is '{0}'", ex.ToString());
                // Failures go to the system event log, not a database log, so they are recorded
                // even when these database tests fail.
                SystemLogWorker.AddMessage(error, System.Diagnostics.EventLogEntryType.Error);
                throw new CheckArgumentException(error, ex);
            }

            try
            {
                _logRepository.TestConnection();
            }
            catch (Exception ex)
            {
                string error = string.Format("Unable to connect to ConnectorService Log database. Service can not be started. Error is '{0}'", ex.ToString());
                SystemLogWorker.AddMessage(error, System.Diagnostics.EventLogEntryType.Error);
                throw new CheckArgumentException(error, ex);
            }
            #endregion

            #region PowerShell Script create and check

            var scriptPath = _configWorker.GetValue("ProvisioningScriptPath");

            //params is present
            if (string.IsNullOrWhiteSpace(scriptPath))
            {
                SystemLogWorker.AddMessage("PowerShell script path is empty.", EventLogEntryType.Error);
                throw new CheckArgumentException("PowerShell script path is empty.");
            }

            //script was not exist - check for exist if not create default
            if (!File.Exists(scriptPath))
            {
                SystemLogWorker.AddMessage("PowerShell script is not exist. Script will be create, path :" + scriptPath + ".", EventLogEntryType.Warning);
                // The file does not exist at this point, so nothing is overwritten. A missing
                // directory makes WriteAllBytes throw, and that exception leaves Check unwrapped.
                File.WriteAllBytes(scriptPath, Resources.WindowsServiceConnector);
            }

            #endregion
        }
    }
}
