/*
 * Acknowledges one broker delivery, identified by its delivery tag.
 */
namespace IAMQueryManager.Interfaces
{
    public interface IAck
    {
        void Ack(ulong DeliveryTag);
    }
}
