/*
 * Declares a disposable manager turning a request id into a RequestTargetsCollection.
 */
using ConnectorService.Entities;
using System;

namespace ConnectorService.Interfaces
{
    public interface IProcessingRequestManager : IDisposable
    {
        RequestTargetsCollection RunProcessing(int id, string reguestGUID = null);
    }
}
