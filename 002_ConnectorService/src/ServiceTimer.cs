/*
 * Wraps a System.Timers.Timer behind ITimer, passing through AutoReset, Interval, Start, Stop and
 * the Elapsed event, and disposing the timer with itself. The interval can be loaded from
 * DBChecksIntervalSec, given in seconds. If applying it throws, the failure is logged to the
 * database and the interval falls back to the default milliseconds constant.
 */
using ConnectorConfigurator.Workers;
using ConnectorDAL.Entity;
using ConnectorDAL.Extensions;
using ConnectorDAL.Repositories;
using ConnectorService.Helpers;
using ConnectorService.Interfaces;
using System;
using System.Timers;

namespace ConnectorService
{
    public class ServiceTimer : ITimer, IDisposable
    {
        /// <summary>
        /// Guards only the adding and removing of Elapsed handlers.
        /// </summary>
        private object _lockObject = new object();
        protected Timer _timer = new Timer();
        // class that manipulate logging into database
        private ILogRepository _logRepository;

        public ServiceTimer(ILogRepository logRepository)
        {
            _logRepository = logRepository;
            if (_logRepository == null) {
                throw new ArgumentNullException("ILogRepository can not be null");
            }
        }

        #region Timer original property realization

        public bool AutoReset
        {
            get { return _timer.AutoReset; }
            set { _timer.AutoReset = value; }
        }

        public double Interval
        {
            get { return _timer.Interval; }
            set { _timer.Interval = value; }
        }

        #endregion

        #region Action event realization

        /// <summary>
        /// Handlers are attached straight to the inner timer, which raises Elapsed on thread-pool
        /// threads when no synchronizing object is set.
        /// </summary>
        public event ElapsedEventHandler Elapsed
        {
            add
            {
                lock (this._lockObject)
                {
                    _timer.Elapsed += value;
                }
            }
            remove
            {
                lock (this._lockObject)
                {
                    _timer.Elapsed -= value;
                }
            }
        }

        #endregion

        #region Timer original methods realization

        public void Start()
        {
            this._timer.Start();
        }

        public void Stop()
        {
            this._timer.Stop();
        }

        #endregion


        public void ApplyTimerInterval(ConfigFileWorker configWorker)
        {
            // A null worker leaves the current Interval unchanged.
            if (configWorker == null) {
                return;
            }

            try
            {
                string timerInterval = configWorker.GetValue("DBChecksIntervalSec");
                // Seconds become milliseconds; the fallback argument is 2000 / 1000 = 2. For
                // example, "15" gives 15000. "0" gives 0, which Timer.Interval rejects by
                // throwing, so the catch below sets 2000.
                this.Interval = timerInterval.StringToIntOrDefault(Constants.DefaultNewTaskCheckIntervalMs / 1000) * 1000;
            }
            catch (Exception)
            {
                _logRepository.AddLog("Couldn't apply timer interval", LogTypes.Info.ToDescriptionString(), "ConnectorService.ServiceTimer.ApplyTimerInterval", null);
                this.Interval = Constants.DefaultNewTaskCheckIntervalMs;
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
