/*
 * Extends IWorker with a collection of Requests, its count, the current request and a settable
 * cancel flag.
 */
using ConnectorDAL.ProcessingDatabase.Models;

namespace ConnectorService.Interfaces
{
    public interface IProcessingWorker : IWorker
    {
        int RequestsCount { get; }

        void Add(Requests reuqest);
        bool Contains(Requests request);

        Requests CurrentRequest { get; }
        bool IsCanceled { get; set; }
    }
}
