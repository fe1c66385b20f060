/*
 * Declares an internal builder that hands out a RabbitMQSenderBuilder.
 */
using ConnectorService.Builders;

namespace ConnectorService.Interfaces
{
    interface ISenderBuilder
    {
        RabbitMQSenderBuilder RabbitMQBulder();
    }
}
