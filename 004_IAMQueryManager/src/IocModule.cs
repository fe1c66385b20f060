/*
 * Autofac module that maps the query sender, the query receiver, the RabbitMQ sender and the
 * RabbitMQ receiver onto their interfaces. Each registration builds a new instance per resolve,
 * and Autofac picks the constructor whose parameters it can supply.
 */
using Autofac;
using IAMQueryManager.Interfaces;
using IAMQueryManager.RabbitMQBroker;

namespace IAMQueryManager
{
    public class IocModule : Module
    {

        protected override void Load(ContainerBuilder builder)
        {
            builder
                .RegisterType<QuerySender>()
                .As<IQuerySender>();

            builder
                 .RegisterType<QueryReceiver>()
                 .As<IQueryReceiver>();

            builder
                .RegisterType<RabbitMQSender>()
                .As<ISender>();

            builder
                .RegisterType<RabbitMQReceiver>()
                .As<IReceiver<Entities.EventArguments.ReceiveMessageArgs>>();
        }

    }
    
}
