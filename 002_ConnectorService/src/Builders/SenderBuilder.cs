/*
 * Implements ISenderBuilder by returning a new RabbitMQSenderBuilder on every call, so no state is
 * shared.
 */
using ConnectorService.Interfaces;

namespace ConnectorService.Builders
{
    internal class SenderBuilder : ISenderBuilder
    {
        public RabbitMQSenderBuilder RabbitMQBulder()
        {
            return new RabbitMQSenderBuilder();
        }
    }
}
