/*
 * Receiver contract: raises typed request events and text notifications, exposes connection
 * parameters and open state, and can disconnect.
 */
using System;

namespace IAMQueryManager.Interfaces
{
    public interface IReceiver<T>
    {
        event EventHandler<T> RequestReceived;

        event EventHandler<String> Notification;

        object GetConnectionParameters();
        void Disconnect();
        bool IsOpen { get; }
    }
}
