/*
 * Sets up a MassTransit bus over RabbitMQ under the IWorkSchedulePlaceholderRMQBus interface,
 * either to publish or to consume work schedule placeholder create and update messages. Both
 * setups map CreateWorkSchedulePlaceholderEto and UpdateWorkSchedulePlaceholderEto to the same
 * fixed exchange names, which lets a publisher in one service reach consumers in another. The
 * publisher setup only declares the exchanges. The consumer setup also registers the two consumer
 * classes and binds each one to its own named receive queue.
 */
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Application.Services;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Consumers;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Shared;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Shared
{
    public static class WorkScheduleBusRegistrationExtensions
    {
        private const string RabbitMqHost = "rabbitmq://10.1.0.4:5672";
        /// <summary>
        /// Both setup methods share these exchange names, so a change here affects publishers and
        /// consumers together. A service running with a different value would publish to, or listen
        /// on, a different exchange.
        /// </summary>
        private const string CreateEntityName = "CreateWorkSchedulePlaceholder";
        private const string UpdateEntityName = "UpdateWorkSchedulePlaceholder";
        public static void RegisterWorkSchedulePlaceholderPublisherBus(this ServiceConfigurationContext context, string rabbitMqHost)
        {
            Check.NotNull(context, nameof(context));
            // Registering under the IWorkSchedulePlaceholderRMQBus marker interface creates a
            // separate MassTransit bus instance, which is resolved by that interface and not by
            // the default IBus.
            context.Services.AddMassTransit<IWorkSchedulePlaceholderRMQBus>(x =>
            {
                x.UsingRabbitMq((context, cfg) =>
                {
                    cfg.Host(rabbitMqHost);
                    cfg.Message<CreateWorkSchedulePlaceholderEto>(m => m.SetEntityName(CreateEntityName));
                    cfg.Message<UpdateWorkSchedulePlaceholderEto>(m => m.SetEntityName(UpdateEntityName));
                    cfg.Publish<CreateWorkSchedulePlaceholderEto>(y =>
                    {
                        // A fanout exchange copies each published message to every bound queue, so
                        // each consuming endpoint gets its own copy. Durable and non-auto-delete
                        // settings keep the exchange through broker restarts and while no queue is
                        // bound.
                        y.ExchangeType = RabbitMQ.Client.ExchangeType.Fanout;
                        y.AutoDelete = false;
                        y.Durable = true;

                    });
                    cfg.Publish<UpdateWorkSchedulePlaceholderEto>(y =>
                    {
                        y.ExchangeType = RabbitMQ.Client.ExchangeType.Fanout;
                        y.AutoDelete = false;
                        y.Durable = true;

                    });
                });
            });
        }

        /// <summary>
        /// Consumer setup: it connects CreateWorkSchedulePlaceholderConsumer and
        /// UpdateWorkSchedulePlaceholderConsumer to the given queue names, using the same exchange
        /// names as the publisher setup.
        /// </summary>
        public static void RegisterWorkSchedulePlaceholderConsumerBus(this ServiceConfigurationContext context, string rabbitMqHost, string createServiceEndpoint, string updateServiceEndpoint)
        {
            Check.NotNull(context, nameof(context));
            CommonConfigurator<CreateWorkSchedulePlaceholderConsumer, UpdateWorkSchedulePlaceholderConsumer>(context, rabbitMqHost, CreateEntityName, UpdateEntityName, createServiceEndpoint, updateServiceEndpoint);
        }
        /// <summary>
        /// The first consumer type must handle create messages and the second must handle update
        /// messages. Each endpoint name becomes a RabbitMQ queue that MassTransit binds to the
        /// exchange of the message its consumer handles.
        /// </summary>
        private static void CommonConfigurator<TCreateConsumer, TUpdateConsumer>(this ServiceConfigurationContext context, string rabbitMqHost, string createEntityName, string updateEntityName, string createEndpoint, string updateEndpoint)
              where TCreateConsumer : class, IConsumer<CreateWorkSchedulePlaceholderEto>
            where TUpdateConsumer : class, IConsumer<UpdateWorkSchedulePlaceholderEto>
        {
            context.Services.AddMassTransit<IWorkSchedulePlaceholderRMQBus>(x =>
            {
                // The consumers must be added here so that ConfigureConsumer below can resolve
                // them from the registration context.
                x.AddConsumer<TCreateConsumer>();
                x.AddConsumer<TUpdateConsumer>();

                x.UsingRabbitMq((context, busCfg) =>
                {
                    busCfg.Host(rabbitMqHost);
                    busCfg.Message<CreateWorkSchedulePlaceholderEto>(m => m.SetEntityName(createEntityName));
                    busCfg.Message<UpdateWorkSchedulePlaceholderEto>(m => m.SetEntityName(updateEntityName));
                    // Durable keeps the queue through broker restarts. Lazy asks RabbitMQ to hold
                    // queued messages on disk instead of in memory, which suits a backlog that
                    // builds up while a consumer is offline.
                    busCfg.ReceiveEndpoint(createEndpoint, ep =>
                    {
                        ep.Durable = true;
                        ep.Lazy = true;
                        ep.ConfigureConsumer<TCreateConsumer>(context);
                    });

                    // Updates get a separate queue, so create and update messages are consumed
                    // independently of each other.
                    busCfg.ReceiveEndpoint(updateEndpoint, ep =>
                    {
                        ep.Durable = true;
                        ep.Lazy = true;
                        ep.ConfigureConsumer<TUpdateConsumer>(context);
                    });

                });
            });
        }
    }
}
