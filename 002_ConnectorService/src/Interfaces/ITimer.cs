/*
 * Mirrors the System.Timers.Timer members behind a disposable interface, plus a method that
 * applies an interval from a ConfigFileWorker.
 */
using ConnectorConfigurator.Workers;
using System;
using System.Timers;

namespace ConnectorService.Interfaces
{
    public interface ITimer : IDisposable
    {
        void Start();
        void Stop();

        double Interval { get; set; }
        bool AutoReset { get; set; }

        event ElapsedEventHandler Elapsed;
        void ApplyTimerInterval(ConfigFileWorker configWorker);
    }
}
