/*
 * Forwards create and update event objects, already built by the caller, to the dedicated work
 * schedule placeholder RabbitMQ bus, with no mapping or validation of its own. Publishing goes
 * through IWorkSchedulePlaceholderRMQBus, so exchange names and fanout settings come from that
 * bus's setup and not from this class.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Shared;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.AppService;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging
{
    public class WorkSchedulePlaceholderEventPublisherAppService : BaseWorkSchedulePlaceholderAppService, IWorkSchedulePlaceholderEventPublisherAppService
    {
        private readonly IWorkSchedulePlaceholderRMQBus _bus;

        public WorkSchedulePlaceholderEventPublisherAppService(IWorkSchedulePlaceholderRMQBus bus) : base()
        {
            _bus = bus;
        }

        /// <summary>
        /// The fanout exchange delivers each message published here to every consumer queue bound
        /// to it.
        /// </summary>
        public async Task PublishCreatedWorkSchedulePlh(CreateWorkSchedulePlaceholderEto createWorkSchedulePlaceholderEto)
        {
            await _bus.Publish(createWorkSchedulePlaceholderEto);
        }

        public async Task PublishUpdatedWorkSchedulePlh(UpdateWorkSchedulePlaceholderEto updateWorkSchedulePlaceholderEto)
        {
            await _bus.Publish(updateWorkSchedulePlaceholderEto);

        }
    }
}
