/*
 * Checks whether a given request object is already waiting in a concurrent queue.
 */
using System.Collections.Concurrent;
using System.Linq;
using ConnectorDAL.ProcessingDatabase.Models;

namespace ConnectorService.Helpers
{
    public static class ConcurentQueueHelper
    {
        public static bool ConcurrentRequestsQueueContains(Requests request, ConcurrentQueue<Requests> queue)
        {
            // == compares references unless Requests overloads it; Any walks a snapshot of the
            // queue.
            return queue.Any(queued => queued == request);
        }
    }
}
