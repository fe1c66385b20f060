/*
 * Receiver whose connection is opened by calling Run with broker settings.
 */
namespace IAMQueryManager.Interfaces
{
    public interface IRabbitMqReceiverBroadcast : IReceiver<Entities.EventArguments.ReceiveMessageArgs>
    {
        void Run(IBrokerConnectionParams connectionParams);
    }
}
