/*
 * Sends stored provisioning responses for queued requests on a background task. Add puts requests
 * into an in-memory queue, and Run starts RunAsync unless a pass is already running; a
 * lock-guarded flag keeps concurrent passes from draining the queue together. Each pass peeks at
 * the head request and loads its provisioning targets from the repository. Once every target is
 * finished or cancelled, it sends each target's response through the operation processor, deletes
 * each target and then deletes the request. When a pass ends it clears the flag and starts again
 * if requests remain and cancellation is not set.
 */
using Autofac;
using ConnectorDAL.Entity;
using ConnectorDAL.Repositories;
using ConnectorService.Entities;
using ConnectorService.Exceptions;
using ConnectorService.Helpers;
using ConnectorService.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ConnectorDAL.ProcessingDatabase.Models;
using ConnectorDAL.ProcessingDatabase;

namespace ConnectorService.Workers
{
    public class RespondingWorker : IRespondingWorker
    {
        /// <summary>
        /// Set and cleared under _lockResponding. Run reads it without the lock only as a quick
        /// early exit.
        /// </summary>
        private bool _isRespondingRunning;
        private object _lockResponding = new object();
        private ConcurrentQueue<ConnectorDAL.ProcessingDatabase.Models.Requests> _responsesPendingQueue;
        private IContainer _container;

        public bool IsRunning
        {
            get { return _isRespondingRunning; }
        }

        public int ResponsesPendingCount
        {
            get { return _responsesPendingQueue.Count; }
        }

        /// <summary>
        /// Checked before a pass starts, before each request and after a pass ends. Setting it
        /// stops the loop at the next request but does not interrupt a send already in progress.
        /// </summary>
        public bool IsCanceled { get; set; }

        public RespondingWorker(IContainer container)
        {
            _responsesPendingQueue = new ConcurrentQueue<Requests>();
            _container = container;

            if (_container == null)
            {
                throw new ArgumentNullException("IContainer can not be null in RespondingWorker constructor");
            }
        }

        /// <summary>
        /// Null requests are ignored. Duplicates are not filtered here; Contains is a separate
        /// check.
        /// </summary>
        public void Add(ConnectorDAL.ProcessingDatabase.Models.Requests request)
        {
            if (request == null)
            { return; }
            _responsesPendingQueue.Enqueue(request);
        }

        public bool Contains(ConnectorDAL.ProcessingDatabase.Models.Requests request)
        {
            return ConcurentQueueHelper.ConcurrentRequestsQueueContains(request, _responsesPendingQueue);
        }

        /// <summary>
        /// Returns at once while the work runs on a thread-pool task. Two callers can both pass
        /// this unlocked check, which is why RunAsync tests the flag again under the lock.
        /// </summary>
        public void Run()
        {
            if (_isRespondingRunning)
            { return; }
            Task.Run(() => { RunAsync(); });
        }

        protected virtual void RunAsync()
        {
            if (IsCanceled)
            {
                var logManager = _container.Resolve<ILogManager>();
                logManager.WriteCompleteLog("Responding was canceled", LogType.Warning, ReflectionHelper.GetFullMethodName());
                return;
            }
            // Claims the pass atomically, so a second concurrent task returns here without
            // touching the queue.
            lock (_lockResponding)
            {
                if (_isRespondingRunning)
                { return; }
                _isRespondingRunning = true;
            }

            try
            {
                ConnectorDAL.ProcessingDatabase.Models.Requests nextRequest;
                // The head item is only peeked at first and dequeued after it has been handled, so
                // a request stays visible to Contains while it is being processed.
                while (_responsesPendingQueue.Count > 0)
                {
                    IAMResponseStatus processingStatus = IAMResponseStatus.failed;
                    IEnumerable<ProvisioningTargets> targets = new List<ProvisioningTargets>();
                    try
                    {
                        var logManager = _container.Resolve<ILogManager>();                        
                        var targetsRepository = _container.Resolve<IProvisioningTargetsRepository>();
                        // A new operation processor is created for each request and disposed at
                        // the end of the iteration, which also disposes the PowerShell worker it
                        // holds.
                        using var operationProcessor = _container.Resolve<IOperationProcessor>();
                        if (IsCanceled)
                        {
                            logManager.WriteCompleteLog("Responding was canceled", LogType.Warning, ReflectionHelper.GetFullMethodName());
                            return;
                        }
                        //standard flow
                        if (!_responsesPendingQueue.TryPeek(out nextRequest))
                        {
                            logManager.WriteDebugLog("Responding Request is NULL ad RunAsync of RespondingWorker", LogType.Warning, ReflectionHelper.GetFullMethodName());
                            _responsesPendingQueue.TryDequeue(out nextRequest);
                            continue;
                        }

                        logManager.WriteDebugLog("Run responding Request Id " + nextRequest.RequestId, LogType.Info, ReflectionHelper.GetFullMethodName());                        
                        targets = targetsRepository.GetProvisioningTargets(nextRequest.Id);
                        // A request with no targets has nothing to send, so it is removed from the
                        // database and from the queue.
                        if (targets == null || targets.Count() == 0)
                        {
                            logManager.WriteDebugLog("Responding provisioning targets are empty", LogType.Warning, ReflectionHelper.GetFullMethodName());
                            targetsRepository.RemoveRequest(nextRequest.Id);
                            _responsesPendingQueue.TryDequeue(out nextRequest);
                            continue;
                        }

                        // Any target whose status is neither Finished nor Cancelled holds back the
                        // whole request. The request is marked Waiting and dropped from the queue,
                        // and no response is sent for any of its targets.
                        var incompletedTargets = targets.Where(x => x.StatusId != (int)StatusTypes.Finished &&
                                                                   x.StatusId != (int)StatusTypes.Cancelled);
                        if (incompletedTargets != null && incompletedTargets.Count() > 0)
                        {
                            targetsRepository.SetRequestStatus(nextRequest.Id, StatusTypes.Waiting);
                            _responsesPendingQueue.TryDequeue(out nextRequest);
                            logManager.WriteDebugLog(string.Format("The request id: '{0}'; '{1}' has not completed targets. ", nextRequest.Id, nextRequest.RequestId) +
                                                     "Responding will be sent after finishing all targets", LogType.Warning,
                                                     ReflectionHelper.GetFullMethodName());
                            continue;
                        }
                        try
                        {
                            // Each target is sent and then deleted, one at a time. If a send fails
                            // partway, the targets already sent are gone and the rest stay in the
                            // database. The request row is also kept, because the status remains
                            // failed.
                            foreach(var t in targets)
                            {
                                logManager.WriteDebugLog(string.Format("Sending response: Target Id {0}, Request Id {1}", t.Id, nextRequest.RequestId),
                                    LogType.Info, ReflectionHelper.GetFullMethodName());
                                operationProcessor.SendResponse(t.ResponseData, nextRequest.RequestId);
                                logManager.WriteDebugLog(string.Format("Removing target: Target Id {0}, Request Id {1}", t.Id, nextRequest.RequestId),
                                    LogType.Info, ReflectionHelper.GetFullMethodName());
                                targetsRepository.RemoveProvisioningTarget(t.Id);
                            }
                            processingStatus = IAMResponseStatus.sucess;
                        }
                        catch (Exception ex)
                        {
                            processingStatus = IAMResponseStatus.failed;
                            logManager.WriteCompleteLog(string.Format("Run responding failed Request Id {0}, Error: {1}", nextRequest.RequestId, ex), LogType.Error,
                                ReflectionHelper.GetFullMethodName());
                        }
                    }
                    catch (Exception e)
                    {
                        // An error outside the sending step, such as failing to resolve a service
                        // or read targets, drops the request from the queue and moves on to the
                        // next one.
                        var logManager = _container.Resolve<ILogManager>();
                        var errorMsg = string.Format("Unable to deliver message to LorneTix. Error in the responding module - '{0}'", e.ToString());                        
                        logManager.WriteCompleteLog(errorMsg, LogType.Error, ReflectionHelper.GetFullMethodName());
                        _responsesPendingQueue.TryDequeue(out nextRequest);
                        continue;
                    }

                    //walk around for exception on R1, when response was sucesseded, 
                    //but exception was throwed by removing row from the database.
                    try
                    {
                        // The request row is deleted only after every target was sent. This runs
                        // in its own try, so a database error here is logged as a deletion failure
                        // rather than a failed delivery.
                        var logManager = _container.Resolve<ILogManager>();
                        var targetsRepository = _container.Resolve<IProvisioningTargetsRepository>();
                        //remove only if sucesseded
                        if (processingStatus == IAMResponseStatus.sucess)
                        {
                            logManager.WriteDebugLog("Remove Request Id " + nextRequest.RequestId, LogType.Info, ReflectionHelper.GetFullMethodName());
                            targetsRepository.RemoveRequest(nextRequest.Id);
                        }
                    }
                    catch (Exception e)
                    {
                        var logManager = _container.Resolve<ILogManager>();
                        var errorMsg = string.Format("Unable to delete records from DB after having succesfully sent response '{0}' to LorneTix (error '{1}')", nextRequest.RequestId, e.ToString());
                        logManager.WriteCompleteLog(errorMsg, LogType.Error, ReflectionHelper.GetFullMethodName());
                        continue;
                    }
                    // Reached after a send attempt whether it succeeded or failed, so a failed
                    // request leaves the queue while its database rows remain.
                    _responsesPendingQueue.TryDequeue(out nextRequest);
                }
            }
            finally
            {
                // Cleared in finally so that an exception or early return never leaves the worker
                // marked as running, which would make every later Run return at once.
                lock (_lockResponding)
                {
                    if (_isRespondingRunning)
                    {
                        _isRespondingRunning = false;
                    }

                }
                // Picks up requests added after the loop found the queue empty but before the flag
                // was cleared. Run starts a new task rather than recursing on this one.
                if (!IsCanceled && _responsesPendingQueue.Count > 0)
                {
                    Run();
                }
            }

        }
    }
}
