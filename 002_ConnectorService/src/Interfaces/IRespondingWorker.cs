/*
 * Extends IWorker with a set of Requests awaiting responses, their pending count and a settable
 * cancel flag.
 */
using ConnectorDAL.ProcessingDatabase.Models;

namespace ConnectorService.Interfaces
{
    public interface IRespondingWorker: IWorker
    {
        int ResponsesPendingCount { get; }
        bool Contains(Requests request);
        void Add(Requests request);
        bool IsCanceled { get; set; }
    }
}
