/*
 * Processes queued requests one at a time on a background task. Add queues requests, and Run
 * starts RunAsync on the thread pool. RunAsync checks and sets a running flag under a lock, so
 * only one loop drains the queue at a time, and it clears the flag in finally. For each request,
 * services are resolved from the container, processing runs, and the request is marked Responded
 * in the database. The request is then handed to the responding worker, which is started if idle.
 * Setting IsCanceled stops the loop before its next request.
 */
using Autofac;
using ConnectorDAL.Entity;
using ConnectorDAL.ProcessingDatabase;
using ConnectorDAL.ProcessingDatabase.Models;
using ConnectorDAL.Repositories;
using ConnectorService.Entities;
using ConnectorService.Helpers;
using ConnectorService.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace ConnectorService.Workers
{
    public class ProcessingWorker : IProcessingWorker, IWorker
    {
        #region private fields

        /// <summary>
        /// Written directly by TryDequeue and read by CurrentRequest from other threads without the
        /// lock. It is reset to null once the loop ends.
        /// </summary>
        ConnectorDAL.ProcessingDatabase.Models.Requests _currentRequestInProgress;

        ConcurrentQueue<ConnectorDAL.ProcessingDatabase.Models.Requests> _queuedRequests;

        /// <summary>
        /// Written only under _lockObject, though IsRunning reads it without the lock.
        /// </summary>
        bool _isProcessRunning;
        private IContainer _container;

        #endregion

        #region Lock object

        private object _lockObject = new object();

        #endregion

        public ProcessingWorker(IContainer container)
        {
            _queuedRequests = new ConcurrentQueue<ConnectorDAL.ProcessingDatabase.Models.Requests>();
            _container = container;

            if (_container == null) {
                throw new ArgumentNullException("IContainer can not be null");
            }
        }

        #region IProcessingWorker implementation

        /// <summary>
        /// A snapshot that can change as soon as it is read.
        /// </summary>
        public int RequestsCount
        {
            get
            {
                return _queuedRequests.Count;
            }
        }

        public bool IsRunning
        {
            get
            {
                return _isProcessRunning;
            }
        }

        public Requests CurrentRequest
        {
            get
            {
                return _currentRequestInProgress;
            }
        }

        public bool IsCanceled { get; set; }


        public void Add(Requests request)
        {
            // Null requests are ignored. Duplicates are not checked here, so callers use Contains
            // first, as RunAsync does with the responding worker.
            if (request == null)
            {
                return;
            }
            _queuedRequests.Enqueue(request);
        }

        public bool Contains(Requests request)
        {
            return ConcurentQueueHelper.ConcurrentRequestsQueueContains(request, _queuedRequests);
        }

        public void Run()
        {
            // Only a fast path: two callers can both pass it and start tasks, and the second
            // RunAsync then returns at its own locked check.
            lock (_lockObject)
            {
                if (_isProcessRunning)
                {
                    return;
                }
            }
            Task.Run(() => { this.RunAsync(); });
        }

        #endregion

        #region RunAsync

        protected virtual void RunAsync()
        {
            
            // Canceling before the flag is taken returns without touching the queue, so queued
            // requests stay in it.
            if (IsCanceled)
            {
                _container.Resolve<ILogManager>().WriteCompleteLog("Processing request working queue was canceled", LogType.Warning, ReflectionHelper.GetFullMethodName());
                return;
            }

            // Checking and setting the flag inside one lock ensures only one task enters the loop.
            lock (_lockObject)
            {
                //if process is running - just skip the action to avoid second simultaneously processing
                if (_isProcessRunning)
                {
                    return;
                }

                //Mark, that processing in progress (thread safe)
                _isProcessRunning = true;
            }

            try
            {
                //successively dequeue requests and process them
                while (_queuedRequests.TryDequeue(out _currentRequestInProgress))
                {
                    try
                    {
                        // The log manager is resolved anew for each request.
                        var logManager = _container.Resolve<ILogManager>();
                        if (IsCanceled)
                        {
                            // The request just dequeued is neither processed nor put back in the
                            // queue.
                            logManager.WriteCompleteLog("Processing was canceled. Stopping RunAsync at ProcessingWorker. Request " + _currentRequestInProgress.RequestId + " processing was cancelled", LogType.Warning, ReflectionHelper.GetFullMethodName(), _currentRequestInProgress.RequestId);
                            break;
                        }
                        logManager.WriteDebugLog(string.Format("Run processing Request Id {0}; {1}", _currentRequestInProgress.Id, _currentRequestInProgress.RequestId), LogType.Info, ReflectionHelper.GetFullMethodName(), _currentRequestInProgress.RequestId);

                        //Start request processing
                        RequestTargetsCollection requestedTargets;
                        // The manager is disposed as soon as RunProcessing returns.
                        using (var processingManager = _container.Resolve<IProcessingRequestManager>())
                        {
                            requestedTargets = processingManager.RunProcessing(_currentRequestInProgress.Id);
                        }

                        // A null result is only logged. SaveProcessedRequestToDB then skips it,
                        // but the request still goes to the responding worker.
                        if (requestedTargets == null)
                        {
                            logManager.WriteDebugLog("Processing Target is null after running manager.RunProcessing()", LogType.Warning, ReflectionHelper.GetFullMethodName(), _currentRequestInProgress.RequestId);
                        }

                        //Save results associated with this request to database
                        this.SaveProcessedRequestToDB(requestedTargets);

                        var respondingWorker = _container.Resolve<IRespondingWorker>();
                        // Contains before Add keeps the same request from being queued twice for
                        // responding.
                        if (!respondingWorker.Contains(_currentRequestInProgress))
                        {
                            respondingWorker.Add(_currentRequestInProgress);
                            if (!respondingWorker.IsRunning)
                            {
                                respondingWorker.Run();
                            }
                        }
                        logManager.WriteDebugLog("Finish processing Request Id " + _currentRequestInProgress.RequestId, LogType.Info, ReflectionHelper.GetFullMethodName(), _currentRequestInProgress.RequestId);
                    }
                    catch (Exception ex)
                    {
                        // Catching per request keeps the loop moving on to the next queued
                        // request.
                        _container.Resolve<ILogManager>().WriteCompleteLog("Processing error, Request Id " + _currentRequestInProgress.RequestId + ", Error: '" + ex.ToString() + "'", LogType.Error, ReflectionHelper.GetFullMethodName());
                    }
                }
                // Cleared after the queue empties or the loop breaks on cancel.
                _currentRequestInProgress = null;
            }
            finally
            {
                // Runs even if the loop throws, so a failure cannot leave the worker marked as
                // running forever.
                lock (_lockObject)
                {
                    //Mark, that processing is no longer in progress (thread safe)
                    _isProcessRunning = false;
                }
            }
        }

        //Save requesed results to database
        private void SaveProcessedRequestToDB(RequestTargetsCollection requestParam)
        {
            // A null collection is skipped with a warning. A failed status update is logged and
            // not rethrown, so RunAsync still hands the request to the responding worker.
            var logManager = _container.Resolve<ILogManager>();
            //this should not happen, but just in case
            if(requestParam == null) {
                logManager.WriteCompleteLog("Skipping saving request status, requestParam == null", LogType.Warning, ReflectionHelper.GetFullMethodName());
                return;
            }

            logManager.WriteDebugLog("Setting status Request Id complitted " + requestParam.Request.RequestId, LogType.Info, ReflectionHelper.GetFullMethodName());

            try
            {
                _container.Resolve<IProvisioningTargetsRepository>().SetRequestStatus(requestParam.Request.Id, StatusTypes.Responded);
            }
            catch (Exception ex)
            {
                logManager.WriteCompleteLog(string.Format("Can not update request {0} in the database to set it as completed. All linked targets will not be updated. '{1}'", requestParam.Request.RequestId, ex.ToString()), LogType.Error, ReflectionHelper.GetFullMethodName());
            }
        }

        #endregion
    }
}
