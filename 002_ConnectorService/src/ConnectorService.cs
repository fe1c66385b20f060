/*
 * Runs as a Windows service that takes requests from a message broker, hands each one to an
 * operation processor, and answers broadcast pings from a separate broadcast channel. A timer
 * callback polls the provisioning repository by request status and feeds the matching requests
 * into two shared workers, one for processing and one for responding. On each tick it also
 * reconnects either receiver when its connection parameters change or its connection has closed.
 * OnStart must build the Autofac container before anything else resolves from it. OnStop raises a
 * shared stop flag, disconnects both receivers, cancels the workers, waits for them to finish and
 * then disposes the container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using Autofac;
using ConnectorConfigurator.Workers;
using ConnectorDAL;
using ConnectorDAL.Entity;
using ConnectorDAL.ProcessingDatabase.Models;
using ConnectorDAL.Repositories;
using ConnectorService.Builders;
using ConnectorService.Common;
using ConnectorService.Entities;
using ConnectorService.Enums;
using ConnectorService.Exceptions;
using ConnectorService.Helpers;
using ConnectorService.Interfaces;
using ConnectorService.LogProviders;
using ConnectorService.Managers;
using ConnectorService.Response;
using ConnectorService.Workers;
using IAMQueryManager;
using IAMQueryManager.Entities.EventArguments;
using IAMQueryManager.Interfaces;
using IAMQueryManager.RabbitMQBroker;
using IAMQueryManager.RabbitMQBroker.Entities;
using IAMRequestParseCmdlet.V4;
using Newtonsoft.Json;
using ProcessingTargetsCore.Interfaces;
using Constants = ConnectorService.Constants;

namespace ConnectorService
{
    /// <summary>
    /// The container, both receivers and the stop flag are shared by the start and stop path, the
    /// broker event handlers and the timer callback. Receiver creation and disconnection are
    /// reached from OnStart or OnStop and also from the timer through UpdateSetings, so each
    /// receiver has its own lock.
    /// </summary>
    public class ConnectorService : ServiceBase
    {
        /// <summary>
        /// InitContainer builds this lazily, and OnStop disposes it and sets it back to null. Every
        /// other member resolves through it, so it has to be non-null before they run.
        /// </summary>
        protected IContainer _container;
        private ITimer _timer;

        /// <summary>
        /// OnStart clears this flag and OnStop sets it. The receiver-creation methods check it
        /// under their locks, and Timer_Elapsed checks it both on entry and before re-arming the
        /// timer.
        /// </summary>
        protected bool _isServiceStopRequested;

        /// <summary>
        /// This is replaced by a new instance on every reconnect. After a disconnect the field is
        /// not cleared, so UpdateSetings finds it non-null and judges it by IsOpen.
        /// </summary>
        protected IReceiver<ReceiveMessageArgs> _brokerReceiver;
        /// <summary>
        /// This stays null while the dashboard is disabled, because CreateBroadcastConnection
        /// returns before assigning it.
        /// </summary>
        protected IRabbitMqReceiverBroadcast _rabbitMqBroadcastReceiver;

        /// <summary>
        /// A new value is generated only when a new container is built. It therefore stays the same
        /// across timer ticks, which keeps the broadcast parameters comparable in UpdateSetings.
        /// </summary>
        protected Guid _guid;

        /// <summary>
        /// Dispose disposes this only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Instantiates container and registers all the dependencies.
        /// </summary>
        private void InitContainer()
        {
            // When a container already exists, a repeated OnStart reuses it. After OnStop has
            // nulled the field, the next call builds a fresh container with a fresh _guid.
            if (_container != null)
                return;

            // The broadcast connection parameters are derived from this value, so each container
            // build gets its own broadcast identity.
            _guid = Guid.NewGuid();

            var builder = new ContainerBuilder();
            // This scans only the assemblies loaded into the current AppDomain at this moment. The
            // set of log provider types depends on what is loaded when OnStart first runs.
            builder.RegisterAssemblyTypes(AppDomain.CurrentDomain.GetAssemblies()).As<ILogProvider>();
            builder.RegisterAssemblyTypes(AppDomain.CurrentDomain.GetAssemblies()).As<IDebugLogProvider>();

            // Registrations without an explicit lifetime use Autofac's default of one instance per
            // dependency. Each Resolve of ITimer, a receiver or a sender builder therefore yields
            // a new object.
            builder.RegisterType<ServiceTimer>().As<ITimer>();

            builder.RegisterType<ServiceChecker>().As<IChecker>();

            builder.RegisterType<IAMResponderWorker>().As<IIAMResponderWorker>();

            builder.RegisterType<ServiceConfiguration>()
                .As<IServiceConfiguration>();

            // ExternallyOwned means the container will not dispose these instances, so whoever
            // resolves one owns its disposal.
            builder.RegisterType<ProcessingRequestManager>()
                .As<IProcessingRequestManager>().ExternallyOwned();

            builder.RegisterType<PowershellWorker>()
                .As<IPowershellWorker>().ExternallyOwned();

            builder.RegisterType<IAMConfigFileWorker>()
                .As<IConfigFileWorker>();

            builder.RegisterType<RabbitMQReceiver>().As<IReceiver<ReceiveMessageArgs>>();
            builder.RegisterType<RabbitMQReciverBroadcast>().As<IRabbitMqReceiverBroadcast>();

            builder.RegisterType<SenderBuilder>().As<ISenderBuilder>();

            // This is disposed by the using block in BrokerReceiver_RequestReceived, so each
            // broker message gets its own processor and releases it when done.
            builder.RegisterType<OperationProcessor>().As<IOperationProcessor>().ExternallyOwned();

            builder.RegisterType<IAMResponse>().As<IIAMResponse>();

            builder.RegisterModule(new IocModule());

            // The instance is registered under its concrete type only. It is resolved as
            // ConfigFileWorker when the timer interval is applied, whereas IConfigFileWorker
            // resolves to a separate IAMConfigFileWorker.
            builder.RegisterInstance(new ConfigFileWorker(Constants.ConnectorName))
                .SingleInstance();

            // This is a single shared instance, so every handler and tick writes through the same
            // log manager until the container is disposed.
            builder.RegisterType<LogManager>()
                .As<ILogManager>()
                .SingleInstance();

            // As a singleton, OnStart, every timer tick and OnStop all see the same queue,
            // IsRunning and IsCanceled state.
            builder.RegisterType<ProcessingWorker>()
                .As<IProcessingWorker>()
                .SingleInstance();

            // Like the processing worker, this is a singleton, which lets Contains detect requests
            // that an earlier tick has already queued.
            builder.RegisterType<RespondingWorker>()
                .As<IRespondingWorker>()
                .SingleInstance();

            builder.RegisterType<ParentAuditLogExtractor>()
                .As<IParentAuditLogExtractor>()
                .SingleInstance();

            // The delegate reads the _container field when it is resolved, not when it is
            // registered. It therefore returns whatever container the field holds at that time.
            builder.Register(c => _container);

            // No lifetime is set, so each resolve builds a new repository from the
            // DBConnectionString value of the shared ConfigFileWorker.
            builder.Register(component =>
                {
                    var fileWorker = component.Resolve<ConfigFileWorker>();

                    return
                        DatabaseManager.CreateProvisioningRepository(fileWorker
                            .GetValue("DBConnectionString"));
                }
            );

            // The log repository is built the same way as the provisioning repository, from
            // DBLogConnectionString, on each resolve.
            builder.Register(component =>
                {
                    var fileWorker = component.Resolve<ConfigFileWorker>();
                    return
                        DatabaseManager.CreateLogRepository(fileWorker
                            .GetValue("DBLogConnectionString"));
                }
            );

            builder.Register<IBrokerConnectionParams>(component =>
                {
                    // This makes the same call with a null argument that UpdateSetings uses when
                    // it compares the current broker settings.
                    return RabbitMQSenderBuilder.GetMessageBrokerConnectionParams(null);
                }
            );

            // No Resolve may run before this line, which is why OnStart calls InitContainer first.
            _container = builder.Build();
        }

        /// <summary>
        /// Serializes CreateBrockerReceiver against DisconnectBrokerReceiverConnection.
        /// </summary>
        private object _lockBrokerReceiver = new object();
        /// <summary>
        /// Serializes CreateBroadcastConnection against DisconnecteBroadcastConnection.
        /// </summary>
        private object _lockBroadcastReceiver = new object();

        /// <summary>
        ///  Instantiates service.
        /// </summary>
        public ConnectorService()
        {
            try
            {
                InitializeComponent();
                ServiceName = Constants.EventLog.EventLogSourceNameConst;
            }
            catch (Exception ex)
            {
                // The container does not exist yet at this point, so the failure goes straight to
                // the system event log before it is rethrown.
                SystemLogWorker.AddMessage("Service could not initialize, error: " + ex.ToString(),
                    EventLogEntryType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Sets service state on Start.
        /// Connects to database
        /// Subscribes on received event
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            try
            {
                // Clearing the flag lets a restart after OnStop create receivers again and re-arm
                // the timer.
                _isServiceStopRequested = false;

                // After a previous OnStop this builds a brand-new container, so the singleton
                // workers below are new instances too.
                InitContainer();

                var logManager = _container.Resolve<ILogManager>();

                logManager.WriteCompleteLog("Started service initialization", LogType.Info, ReflectionHelper.GetFullMethodName());

                // If the check throws, the catch below logs the error and rethrows it, and the
                // service fails to start before any receiver exists.
                _container.Resolve<IChecker>().Check();

                var processingWorker = _container.Resolve<IProcessingWorker>();
                var respondingWorker = _container.Resolve<IRespondingWorker>();

                // Failures here are caught and logged inside the method, so start-up continues.
                // The next tick's UpdateSetings retries while _brokerReceiver is still null.
                CreateBrockerReceiver();

                // This returns without connecting when the dashboard is disabled in configuration.
                CreateBroadcastConnection();
                processingWorker.IsCanceled = false;
                respondingWorker.IsCanceled = false;

                // The Elapsed handler is attached before Start. With AutoReset false each tick
                // fires once, and Timer_Elapsed re-applies the interval in its finally block.
                _timer = _container.Resolve<ITimer>();
                _timer.ApplyTimerInterval(_container.Resolve<ConfigFileWorker>());

                _timer.Elapsed += Timer_Elapsed;
                _timer.AutoReset = false;
                _timer.Start();

                // Resolving runs the factory registered in InitContainer, which builds the log
                // repository from DBLogConnectionString. The returned object is discarded.
                _container.Resolve<ILogRepository>();

                logManager.WriteCompleteLog("Service successfully started", LogType.Info, ReflectionHelper.GetFullMethodName());
            }
            catch (Exception ex)
            {
                // If InitContainer itself threw, _container is still null. The resolve inside
                // AddLogEntry then fails, and its catch writes the message to the system event log
                // instead.
                AddLogEntry("Service start with error: " + ex.ToString(), LogType.Error, ReflectionHelper.GetFullMethodName(),
                    "");
                throw;
            }
        }

        /// <summary>
        /// Writes through ILogManager and falls back to the system event log when resolving or
        /// writing fails. The fallback entry includes both the failure and the original message.
        /// </summary>
        private void AddLogEntry(string message, LogType logType, string eventSource, string requestId = "")
        {
            try
            {
                _container.Resolve<ILogManager>().WriteCompleteLog(message, logType, eventSource, requestId);
            }
            catch (Exception ex)
            {
                SystemLogWorker.AddMessage(
                    $"Error during add message in log, Exception {ex}{Environment.NewLine}adding message {message}", EventLogEntryType.Error);
            }
        }

        private void CreateBrockerReceiver()
        {
            try
            {
                lock (_lockBrokerReceiver)
                {
                    // The flag is checked under the same lock that the disconnect method takes.
                    // Once OnStop has set it, no new receiver is attached.
                    if (_isServiceStopRequested)
                    {
                        return;
                    }
                    // The scope only supplies the log manager. The receiver is resolved from the
                    // root container, so it outlives the scope.
                    using (var lifetimeScope = _container.BeginLifetimeScope())
                    {
                        var logManager = lifetimeScope.Resolve<ILogManager>();
                        logManager.WriteCompleteLog("Subscribing on received brocker event", LogType.Info, ReflectionHelper.GetFullMethodName());

                        // Each call resolves a new receiver and overwrites the field.
                        // UpdateSetings always disconnects the previous receiver before calling
                        // this.
                        _brokerReceiver = _container.Resolve<IReceiver<ReceiveMessageArgs>>();
                        _brokerReceiver.RequestReceived += BrokerReceiver_RequestReceived;
                        _brokerReceiver.Notification += BrokerReceiver_Notification;
                        logManager.WriteCompleteLog("Subscribed on received brocker event", LogType.Info, ReflectionHelper.GetFullMethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers continue whether or not a
                // receiver now exists.
                _container.Resolve<ILogManager>().WriteCompleteLog("RabbitMQ could not create brocker " + ex.ToString(), LogType.Error, ReflectionHelper.GetFullMethodName());
            }
        }

        private void CreateBroadcastConnection()
        {
            try
            {
                // The config worker is resolved outside the lock, and its EnableDashboard value is
                // read inside the lock.
                var worker = _container.Resolve<IConfigFileWorker>();
                lock (_lockBroadcastReceiver)
                {
                    // When the dashboard is disabled, the broadcast field is left as it was. On a
                    // first call that is null, so UpdateSetings calls this method again on every
                    // tick.
                    if (!worker.EnableDashboard)
                    {
                        return;
                    }

                    if (_isServiceStopRequested)
                    {
                        return;
                    }
                    using (var lifetimeScope = _container.BeginLifetimeScope())
                    {
                        var logManager = lifetimeScope.Resolve<ILogManager>();
                        logManager.WriteCompleteLog("Subscribing on received broadcast event", LogType.Info, ReflectionHelper.GetFullMethodName());

                        _rabbitMqBroadcastReceiver = _container.Resolve<IRabbitMqReceiverBroadcast>();
                        _rabbitMqBroadcastReceiver.RequestReceived += RabbitMqReceiverBroadcast_RequestReceived;
                        // Both receivers share one Notification handler, so warnings from either
                        // channel land in the same log.
                        _rabbitMqBroadcastReceiver.Notification += BrokerReceiver_Notification;

                        // The parameters are derived from _guid, which ties this subscription to
                        // the current container instance.
                        var broadcastParams = RabbitMQSenderBuilder.GetBroadcastConnectionParams(_guid);

                        // Unlike the broker receiver, the broadcast receiver is started here with
                        // its parameters.
                        _rabbitMqBroadcastReceiver.Run(broadcastParams);
                        logManager.WriteCompleteLog("Subscribed on received broadcast event", LogType.Info, ReflectionHelper.GetFullMethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                _container.Resolve<ILogManager>().WriteCompleteLog("RabbitMQ could not create broadcast " + ex.ToString(), LogType.Error, ReflectionHelper.GetFullMethodName());
            }
        }

        private void DisconnectBrokerReceiverConnection()
        {
            try
            {
                lock (_lockBrokerReceiver)
                {
                    if (_brokerReceiver != null)
                    {
                        using (var lifetimeScope = _container.BeginLifetimeScope())
                        {
                            var logManager = lifetimeScope.Resolve<ILogManager>();
                            logManager.WriteCompleteLog("Disconnecting broker", LogType.Info, ReflectionHelper.GetFullMethodName());
                            // Handlers are detached before Disconnect, so the old receiver cannot
                            // invoke them afterwards. The field is not cleared, so UpdateSetings
                            // later sees IsOpen false on this instance.
                            _brokerReceiver.RequestReceived -= BrokerReceiver_RequestReceived;
                            _brokerReceiver.Notification -= BrokerReceiver_Notification;
                            _brokerReceiver.Disconnect();
                            logManager.WriteCompleteLog("Disconnected broker", LogType.Info, ReflectionHelper.GetFullMethodName());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _container.Resolve<ILogManager>().WriteCompleteLog("RabbitMQ broker could not disconnected " + ex.ToString(), LogType.Error, ReflectionHelper.GetFullMethodName());
            }
        }

        private void DisconnecteBroadcastConnection()
        {
            try
            {
                lock (_lockBroadcastReceiver)
                {
                    if (_rabbitMqBroadcastReceiver != null)
                    {
                        using (var lifetimeScope = _container.BeginLifetimeScope())
                        {
                            var logManager = lifetimeScope.Resolve<ILogManager>();
                            logManager.WriteCompleteLog("Disconnecting broadcast", LogType.Info, ReflectionHelper.GetFullMethodName());
                            // This mirrors the broker disconnect: handlers are removed first, then
                            // the connection is closed, and the field keeps the closed instance.
                            _rabbitMqBroadcastReceiver.RequestReceived -= RabbitMqReceiverBroadcast_RequestReceived;
                            _rabbitMqBroadcastReceiver.Notification -= BrokerReceiver_Notification;
                            _rabbitMqBroadcastReceiver.Disconnect();
                            logManager.WriteCompleteLog("Disconnected broadcast", LogType.Info, ReflectionHelper.GetFullMethodName());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _container.Resolve<ILogManager>().WriteCompleteLog("RabbitMQ broadcast could not disconnected " + ex.ToString(), LogType.Error, ReflectionHelper.GetFullMethodName());
            }
        }

        private void BrokerReceiver_Notification(object sender, string e)
        {
            // Each notification string from either receiver is recorded as a warning.
            _container.Resolve<ILogManager>().WriteCompleteLog(e, LogType.Warning, "RabbitMQ Notification");
        }

        private void RabbitMqReceiverBroadcast_RequestReceived(object sender, ReceiveMessageArgs e)
        {
            try
            {
                // If the message deserializes to null, reading managedSystem throws. The exception
                // ends in the catch below like any other validation failure, and no reply is sent.
                var request = JsonConvert.DeserializeObject<BroadcastRequest>(e.Message);
                if (request.managedSystem == null)
                {
                    // Each of the three checks throws, so a missing object, id or connectorId is
                    // logged and no reply is sent.
                    throw new Exception("object is null");
                }
                if (string.IsNullOrEmpty(request.managedSystem.id))
                {
                    throw new Exception("id is null");
                }
                if (string.IsNullOrEmpty(request.managedSystem.connectorId))
                {
                    throw new Exception("connectorId is null");
                }
                var docToSend = new BroadcastConnectorReplyDoc();
                docToSend.connectorId = request.managedSystem.connectorId;
                docToSend.managedSystemId = request.managedSystem.id;
                docToSend.status = BroadcastResultType.Ok;
                // The zz specifier renders the offset in signed hours, and the two zeros follow as
                // literal characters. An offset of +03:00 therefore appears as +0300.
                docToSend.date = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzz00");
                docToSend.host = ConnectorApplication.GetHostAddress();
                docToSend.applicationId = ConnectorApplication.GetApplicationID();
                // The reply is serialized to JSON and sent through a new broadcast sender built by
                // the RabbitMQ builder.
                _container.Resolve<ISenderBuilder>().RabbitMQBulder().BuildBroadcastSender(JsonConvert.SerializeObject(docToSend)).SendRequest();
            }
            catch (Exception ex)
            {
                _container.Resolve<ILogManager>().WriteCompleteLog($"Broadcast deserialize error: {ex}", LogType.Error, ReflectionHelper.GetFullMethodName());
            }
            finally
            {
                try
                {
                    // The ack runs in finally, so every broadcast message is acknowledged whether
                    // the reply succeeded or not. A failed ack is only logged.
                    e.Ack();
                }
                catch (Exception ex)
                {
                    _container.Resolve<ILogManager>().WriteCompleteLog($"Exception while performing ACK {ex}", LogType.Error, ReflectionHelper.GetFullMethodName());
                }
            }
        }

        private void BrokerReceiver_RequestReceived(object sender, ReceiveMessageArgs e)
        {
            var replyTo = string.Empty;
            // A new id is generated per received message. It tags every log line for this request
            // and becomes the RequestId handed to the operation processor.
            var requestGuid = Guid.NewGuid().ToString();
            try
            {
                var logManager = _container.Resolve<ILogManager>();
                var fileWorker = _container.Resolve<IConfigFileWorker>();
                var parentAuditLogExtractor = _container.Resolve<IParentAuditLogExtractor>();
                var executionType = fileWorker.RequestExecutionType;
                // The same true value is passed to two separate parameters of CompleteRequest, so
                // the call below handles the message in one go before the ack.
                var synchronous = true;
                logManager.WriteDebugLog($"Received request: Operation {e.Operation}, " +
                    $"Assigned requestGUID is '{requestGuid}', " +
                    $"ReplyToUrl = '{e.ReplyToUrl ?? string.Empty}', " +
                    $"TypeID = '{e.TypeId}'",
                    LogType.Info,
                    ReflectionHelper.GetFullMethodName(), requestGuid);

                if (fileWorker.IsDebugMode)
                {
                    try
                    {
                        // Debug mode logs a copy of the request through a dedicated log message
                        // type. Any failure while deserializing or writing it is only logged, and
                        // processing of the request continues.
                        var logMessageContent = new LogMessageLorneTixRequest(JsonConvert.DeserializeObject<ProvisioningConnectorRequest>(e.Message),
                            LogType.Info, ReflectionHelper.GetFullMethodName(),
                             requestGuid);
                        logManager.WriteDebugLog(logMessageContent);
                    }
                    catch (Exception err)
                    {
                        logManager.WriteDebugLog("Could not write hidden password request in logs: " + err,
                            LogType.Error, ReflectionHelper.GetFullMethodName(), requestGuid);
                    }
                }

                // An explicit ReplyToUrl on the message wins. Otherwise the configured
                // ResponseQuery is used, and if both are blank replyTo stays empty and the log
                // shows a placeholder.
                if (string.IsNullOrWhiteSpace(e.ReplyToUrl))
                {
                    replyTo = fileWorker.ResponseQuery;
                }
                else
                {
                    replyTo = e.ReplyToUrl;
                }

                var replyToView =
                    string.IsNullOrWhiteSpace(replyTo) ? @"default queue in Settings" : replyTo;
                logManager.WriteDebugLog(
                    $"Request should be replyed to '{replyToView}'", LogType.Info,
                    ReflectionHelper.GetFullMethodName(), requestGuid);

                // The payload keeps the raw ReplyToUrl, possibly blank, while CompleteRequest
                // receives the resolved replyTo. A blank message yields an empty Request instead
                // of encoded whitespace.
                PowershellRequestData requestData = new PowershellRequestData
                {
                    ConnectorName = Constants.ConnectorName,
                    Operation = e.Operation,
                    ReplyTo = e.ReplyToUrl,
                    ParentAuditLogId = parentAuditLogExtractor.GetParentAuditLogId(e.Message, requestGuid),
                    Request = !string.IsNullOrWhiteSpace(e.Message) ? e.Message.ConvertToBase64() : string.Empty,
                    RequestId = requestGuid,
                    RequestClass = e.TypeId
                };
                // CorrelationId is set only for a non-blank value and otherwise keeps its default.
                if (!string.IsNullOrWhiteSpace(e.CorrelationID))
                {
                    requestData.CorrelationId = e.CorrelationID;
                }

                var message = JsonConvert.SerializeObject(requestData);
                // The processor is registered ExternallyOwned, so this using block is what
                // disposes it once CompleteRequest returns or throws.
                using (var operationProcessor = _container.Resolve<IOperationProcessor>())
                {
                    logManager.WriteDebugLog(
                        $"Invoking workflowProcessor", LogType.Info,
                        ReflectionHelper.GetFullMethodName(), requestGuid);
                    operationProcessor.CompleteRequest(message, replyTo, e.Operation, synchronous, synchronous,
                        requestGuid, e.TypeId);
                }
            }
            catch (Exception ex)
            {
                // The error is logged without the request id and is not rethrown. The finally
                // block still acknowledges the message.
                _container.Resolve<ILogManager>().WriteCompleteLog($"Exception while handler Request from RabbitMQ {ex}", LogType.Error, ReflectionHelper.GetFullMethodName());
            }
            finally
            {
                try
                {
                    // The ack is sent only after processing has finished or failed, so every
                    // broker message is acknowledged exactly once by this handler.
                    e.Ack();
                    _container.Resolve<ILogManager>().WriteCompleteLog("Ack was sent", LogType.Info, ReflectionHelper.GetFullMethodName(), requestGuid);
                }
                catch (Exception ex)
                {
                    _container.Resolve<ILogManager>().WriteCompleteLog($"Exception while performing ACK {ex}", LogType.Error, ReflectionHelper.GetFullMethodName());
                }
            }
        }

        /// <summary>
        /// Finalize the service on stop.
        /// Stops receiver from listening on request.
        /// Closes connection to broker service 
        /// Waits for processing and responding workers to complete
        /// </summary>
        protected override void OnStop()
        {
            // The workers and log manager are resolved before the flag is set and before the
            // container is disposed, and they are used throughout the shutdown.
            var processingWorker = _container.Resolve<IProcessingWorker>();
            var respondingWorker = _container.Resolve<IRespondingWorker>();
            var logManager = _container.Resolve<ILogManager>();

            try
            {
                // Setting the flag first makes a concurrent tick return early or skip re-arming,
                // and stops the create methods from attaching new receivers.
                _isServiceStopRequested = true;

                // The null-conditional covers a start that failed before the timer was resolved.
                _timer?.Stop();
                _timer?.Dispose();

                logManager?.WriteDebugLog("Stop Request received. Unsubskribing from bus listening.", LogType.Info, ReflectionHelper.GetFullMethodName());
                // Both receivers are disconnected before the workers are cancelled, so no new
                // messages arrive while the workers drain.
                DisconnectBrokerReceiverConnection();
                DisconnecteBroadcastConnection();

                logManager?.WriteDebugLog("Setting processing and responding workers to stop processing new tasks", LogType.Info, ReflectionHelper.GetFullMethodName());
                if (processingWorker != null)
                {
                    processingWorker.IsCanceled = true;
                }

                if (respondingWorker != null)
                {
                    respondingWorker.IsCanceled = true;
                }

                // This blocks the stop call until both workers report that they are no longer
                // running.
                WaitForCompletion(processingWorker, respondingWorker);

                logManager?.WriteDebugLog("All pending tasks completed. Disposing containers. Log writing stopped", LogType.Info, ReflectionHelper.GetFullMethodName());
                // Disposing the container also disposes components it owns, but not the
                // ExternallyOwned ones. Clearing the field lets a later OnStart build a new
                // container.
                _container?.Dispose();
                _container = null;
            }
            catch (Exception ex)
            {
                // Errors go to the system event log, because the container-based logger may
                // already be unusable at this point.
                SystemLogWorker.AddMessage("Service stop error: " + ex.ToString(), EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Polls both workers every Constants.SleepMSBeforeRecheckReadyTargets milliseconds with no
        /// time limit. The second loop checks the responding worker alone once more before
        /// returning.
        /// </summary>
        private void WaitForCompletion(IProcessingWorker processingWorker, IRespondingWorker respondingWorker)
        {
            var logManager = _container.Resolve<ILogManager>();
            logManager?.WriteDebugLog("Starting await for processing and responding processes", LogType.Info, ReflectionHelper.GetFullMethodName());
            while (processingWorker.IsRunning || respondingWorker.IsRunning)
            {
                logManager?.WriteDebugLog("Processing worker is waiting for completion... " +
                                          $"current statuses: processingWorker.IsRunning = '{processingWorker.IsRunning}'",
                                          LogType.Info, ReflectionHelper.GetFullMethodName());
                Thread.Sleep(Constants.SleepMSBeforeRecheckReadyTargets);
            }
            while (respondingWorker.IsRunning)
            {
                logManager?.WriteDebugLog("Responding worker is waiting for completion... " +
                                          $"current statuses: respondingWorker.IsRunning = '{respondingWorker.IsRunning}'",
                                          LogType.Info, ReflectionHelper.GetFullMethodName());
                Thread.Sleep(Constants.SleepMSBeforeRecheckReadyTargets);
            }
            logManager?.WriteDebugLog("Await stopping for processingWorker and respondingWorker completed.", LogType.Info, ReflectionHelper.GetFullMethodName());
        }

        /// <summary>
        /// One timer tick. It restarts idle workers that have pending items, queues finished
        /// requests for responding and open ones for processing, then refreshes the broker
        /// connections and re-arms the timer.
        /// </summary>
        protected void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A per-tick id that links all log lines written during this tick.
            var workFlowGuid = Guid.NewGuid().ToString();
            var logManager = _container.Resolve<ILogManager>();
            if (_isServiceStopRequested)
            {
                logManager.WriteDebugLog("Service stop was requested. Returning. Workflow guid - " + workFlowGuid, LogType.Info, ReflectionHelper.GetFullMethodName());
                return;
            }
            var processingWorker = _container.Resolve<IProcessingWorker>();
            var repository = _container.Resolve<IProvisioningTargetsRepository>();
            var respondingWorker = _container.Resolve<IRespondingWorker>();
            try
            {
                // A worker that stopped while items were still queued is started again here,
                // before any new items are added.
                if (!processingWorker.IsRunning && processingWorker.RequestsCount > 0)
                {
                    processingWorker.Run();
                }

                if (!respondingWorker.IsRunning && respondingWorker.ResponsesPendingCount > 0)
                {
                    respondingWorker.Run();
                }

                var completedRequestsFromDatabase = repository.GetRequests(StatusTypes.Completed);

                // A null result from the repository is treated as an empty list, so the later
                // count checks never see null.
                List<Requests> completedRequests = completedRequestsFromDatabase == null ? new List<Requests>() : completedRequestsFromDatabase.ToList();

                var partiallyCompletedRequests = repository.GetRequests(StatusTypes.PartiallyCompleted);
                // Completed and PartiallyCompleted requests both go to the responding worker.
                if (partiallyCompletedRequests != null && partiallyCompletedRequests.Count() > 0)
                {
                    completedRequests.AddRange(partiallyCompletedRequests);
                }

                if (completedRequests.Count() > 0)
                {
                    logManager.WriteDebugLog($"Found Completed requests, count {completedRequests.Count()}. Workflow guid - {workFlowGuid}", LogType.Info, ReflectionHelper.GetFullMethodName());
                    // Requests are queued oldest RequestTime first. For example, Completed A at
                    // time 10 and PartiallyCompleted B at time 5 are queued as B then A.
                    var completedRequestsList = completedRequests.OrderBy(x => x.RequestTime).ToList();
                    var atLeastOneItemEnqueued = false;

                    for (var i = 0; i < completedRequestsList.Count; i++)
                    {
                        // Contains stops a request that is already queued from being added twice
                        // when a later tick returns it again. With A already queued, only B is
                        // added and the flag becomes true.
                        if (!respondingWorker.Contains(completedRequestsList[i]))
                        {
                            respondingWorker.Add(completedRequestsList[i]);
                            atLeastOneItemEnqueued = true;
                            logManager.WriteDebugLog("Request added to responding, Request ID " + completedRequestsList[i].RequestId + "  Workflow guid - " + workFlowGuid, LogType.Info, ReflectionHelper.GetFullMethodName());
                        }
                        else
                        {
                            logManager.WriteDebugLog(
                                "We detected that Request with ID '" + completedRequestsList[i].RequestId +
                                "' already present in the respondingWorker queue. Skipping adding to queue.  Workflow guid - " + workFlowGuid,
                                LogType.Info, ReflectionHelper.GetFullMethodName());
                        }
                    }

                    // The responding worker is started only when something new was queued and it
                    // is idle.
                    if (atLeastOneItemEnqueued)
                    {
                        if (!respondingWorker.IsRunning)
                        {
                            respondingWorker.Run();
                        }
                    }
                }

                // Opened and PartiallyExecuted requests both go to the processing worker, and a
                // null result counts as empty.
                var openedRequests = repository.GetRequests(StatusTypes.Opened) ?? new List<Requests>();

                if (openedRequests.Count() > 0)
                {
                    logManager.WriteDebugLog(
                        $"Found {openedRequests.Count()} requests that are marked as New. They will be added for processing. " +
                        "Workflow guid - " + workFlowGuid, LogType.Info, ReflectionHelper.GetFullMethodName());
                }

                var partiallyRequestedRequests = repository.GetRequests(StatusTypes.PartiallyExecuted) ?? new List<Requests>();

                if (partiallyRequestedRequests.Count() > 0)
                {
                    logManager.WriteDebugLog(
                        $"Found {partiallyRequestedRequests.Count()} requests that are marked as Partially completed. " +
                        "They will be added to the execution queue to complete fully.  Workflow guid - " + workFlowGuid, LogType.Info, ReflectionHelper.GetFullMethodName());
                }

                List<Requests> unprocessedRequests = new List<Requests>();
                unprocessedRequests.AddRange(openedRequests);
                unprocessedRequests.AddRange(partiallyRequestedRequests);
                if (unprocessedRequests.Count() > 0)
                {
                    logManager.WriteDebugLog(
                        $"Total number of requests found for processing is {unprocessedRequests.Count()}.  Workflow guid - {workFlowGuid}"
                        , LogType.Info, ReflectionHelper.GetFullMethodName());
                    var unprocessedRequestsList = unprocessedRequests.OrderBy(x => x.RequestTime).ToList();

                    var atLeastOneItemEnqueued = false;
                    for (var i = 0; i < unprocessedRequestsList.Count(); i++)
                    {
                        // A request is skipped if it is already queued or equals, by ==, the
                        // request the worker is processing right now. This keeps an in-flight
                        // request from being started again.
                        if (!processingWorker.Contains(unprocessedRequestsList[i])
                            && !(processingWorker.CurrentRequest != null
                                 && processingWorker.CurrentRequest == unprocessedRequestsList[i]))
                        {
                            logManager.WriteDebugLog(
                                $"Request added to processing, request id '{unprocessedRequestsList.ElementAt(i)}'.  Workflow guid - {workFlowGuid}", LogType.Info, ReflectionHelper.GetFullMethodName());
                            processingWorker.Add(unprocessedRequestsList[i]);
                            atLeastOneItemEnqueued = true;
                        }
                        else
                        {
                            logManager.WriteDebugLog(
                                $"We are not enqueuing request ID '{unprocessedRequestsList.ElementAt(i)}' for execution, because it should not " +
                                $"be enqueued and should not be currently in process, but " +
                                $" contains = '{processingWorker.Contains(unprocessedRequestsList[i])}' and isCurrentlyInProcess = " +
                                $"'{processingWorker.CurrentRequest != null && processingWorker.CurrentRequest == unprocessedRequestsList[i]}'. " +
                                "Workflow guid - " + workFlowGuid, LogType.Info, ReflectionHelper.GetFullMethodName());
                        }
                    }

                    // The processing worker is started only when at least one request was added
                    // and it is not already running.
                    if (atLeastOneItemEnqueued)
                    {
                        if (!processingWorker.IsRunning)
                        {
                            processingWorker.Run();
                            logManager.WriteDebugLog("Started processing worker.  Workflow guid - " + workFlowGuid, LogType.Info, ReflectionHelper.GetFullMethodName());
                        }
                    }
                }
                // This runs inside the try block, so reconnection errors are logged as a loop
                // error for this tick.
                UpdateSetings();
            }
            catch (Exception ex)
            {
                logManager.WriteCompleteLog("Loop Error: " + ex.ToString() + ".  Workflow guid - " + workFlowGuid, LogType.Error, ReflectionHelper.GetFullMethodName());
            }
            finally
            {
                try
                {
                    // Once a stop is requested, the interval is not re-applied, so the one-shot
                    // timer is not re-armed.
                    if (!_isServiceStopRequested)
                    {
                        var worker = _container.Resolve<ConfigFileWorker>();
                        // AutoReset is true only while ApplyTimerInterval runs with the freshly
                        // resolved config.
                        _timer.AutoReset = true;
                        _timer.ApplyTimerInterval(worker);
                    }
                }
                finally
                {
                    // The inner finally puts AutoReset back to false on every path, even if
                    // applying the interval throws.
                    _timer.AutoReset = false;
                }
            }
        }

        private void UpdateSetings()
        {
            var logManager = _container.Resolve<ILogManager>();
            IConfigFileWorker fileWorker = _container.Resolve<IConfigFileWorker>();
            // The broker settings are read again on each tick. Only an exact
            // RabbitMQConnectionParams type is handled; any other type, including a subclass, only
            // logs a warning.
            var messageBrokerConnectionParams = RabbitMQSenderBuilder.GetMessageBrokerConnectionParams(null);
            if (messageBrokerConnectionParams.GetType() == typeof(RabbitMQConnectionParams))
            {
                // A receiver that failed to be created at start-up, or was never created, is
                // retried here.
                if (_brokerReceiver == null)
                {
                    CreateBrockerReceiver();
                }

                else
                {
                    // The unary not applies to a nullable result. Differing parameters give true,
                    // equal ones false, and a current value that is not RabbitMQConnectionParams
                    // gives null, which is not true. In that last case only a closed connection
                    // triggers the reconnect.
                    if (!(_brokerReceiver.GetConnectionParameters() as RabbitMQConnectionParams)?.Equals(messageBrokerConnectionParams) == true || _brokerReceiver.IsOpen == false)
                    {
                        logManager.WriteCompleteLog("Reconnecting to message broker", LogType.Info, ReflectionHelper.GetFullMethodName());
                        DisconnectBrokerReceiverConnection();
                        logManager.WriteCompleteLog("Resolved new broker instance", LogType.Info, ReflectionHelper.GetFullMethodName());
                        CreateBrockerReceiver();
                        logManager.WriteCompleteLog("Subscribed on received event", LogType.Info, ReflectionHelper.GetFullMethodName());
                    }
                }
                if (_rabbitMqBroadcastReceiver == null)
                {
                    // CreateBroadcastConnection itself returns early while the dashboard is
                    // disabled, so this call repeats on every tick until the dashboard is enabled.
                    CreateBroadcastConnection();
                }
                else
                {
                    var broadcastParams =
                    _rabbitMqBroadcastReceiver.GetConnectionParameters() as RabbitMQConnectionParams;
                    // _guid is fixed for the container's lifetime, so these parameters differ from
                    // the current ones only when other broadcast settings change.
                    var connectionParamsBroadcast = RabbitMQSenderBuilder.GetBroadcastConnectionParams(_guid);
                    // Turning the dashboard off closes an open broadcast connection but keeps the
                    // instance in the field.
                    if (fileWorker.EnableDashboard == false && _rabbitMqBroadcastReceiver != null && _rabbitMqBroadcastReceiver.IsOpen)
                    {
                        DisconnecteBroadcastConnection();
                    }

                    // Reconnects when the parameters differ or when the connection is closed while
                    // the dashboard is enabled. A null current value makes the comparison null,
                    // which is not false. After a dashboard switch-off only a parameter change
                    // reaches here, and CreateBroadcastConnection then returns at its
                    // EnableDashboard check.
                    if (broadcastParams?.Equals(connectionParamsBroadcast) == false || ( !_rabbitMqBroadcastReceiver.IsOpen && fileWorker.EnableDashboard == true))
                    {
                        logManager.WriteCompleteLog("Reconnecting to message broadcast", LogType.Info, ReflectionHelper.GetFullMethodName());
                        DisconnecteBroadcastConnection();
                        logManager.WriteCompleteLog("Resolved new broadcast instance", LogType.Info, ReflectionHelper.GetFullMethodName());
                        CreateBroadcastConnection();
                    }
                }


            }
            else
            {
                // This warning is written on every tick for as long as the configured parameters
                // are of an unhandled type.
                logManager.WriteCompleteLog("Unknown connection param was read from config", LogType.Warning, ReflectionHelper.GetFullMethodName());
            }
        }

        /// <summary>
        /// Disposes the components container when it was assigned, then lets ServiceBase release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The body is empty, so the constructor's call leaves components null.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
