/*
 * Reads the worker thread count from MaxThreadCount. A missing or non-numeric value yields 0,
 * because TryParse sets its out value to 0 when it fails.
 */
using ProcessingTargetsCore.Interfaces;
using ConnectorConfigurator.Workers;

namespace ConnectorService
{
    class ServiceConfiguration : IServiceConfiguration
    {
        private ConfigFileWorker _worker;

        public ServiceConfiguration(ConfigFileWorker worker)
        {
            this._worker = worker;
        }

        public int GetWorkerThreadSettingCount()
        {
            int threadCount = 0;
            int.TryParse(_worker.GetValue("MaxThreadCount"), out threadCount);
            return threadCount;
        }
    }
}
