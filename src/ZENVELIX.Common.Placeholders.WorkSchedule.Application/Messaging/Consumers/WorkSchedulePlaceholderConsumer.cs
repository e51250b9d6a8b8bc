/*
 * MassTransit consumers apply received create and update Etos through
 * IWorkSchedulePlaceholderAppService. They then publish a matching SubscribedEvent on the injected
 * IBus. Each republishes the DTO that arrived in the message, not the one the app service returns.
 * The save is awaited before publishing, so if it throws, the exception leaves Consume and no
 * SubscribedEvent is sent.
 */
using MassTransit;
using Volo.Abp.Application.Services;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Consumers
{
    public class CreateWorkSchedulePlaceholderConsumer : IConsumer<CreateWorkSchedulePlaceholderEto>
    {
        private readonly IBus _localbus;
        private readonly IWorkSchedulePlaceholderAppService _appService;

        public CreateWorkSchedulePlaceholderConsumer(IBus localBus, IWorkSchedulePlaceholderAppService appService)
        {
            _localbus = localBus;
            _appService = appService;
        }

        public async Task Consume(ConsumeContext<CreateWorkSchedulePlaceholderEto> context)
        {
            WorkSchedulePlaceholderDto dto = context.Message.WorkSchedulePlaceholder;

            // The returned DTO is discarded, so the event below carries the received values rather
            // than the stored ones.
            await _appService.CreateAsync(dto);
            await _localbus.Publish(new WorkSchedulePlaceholderCreateSubscribedEvent
            {
                WorkSchedulePlaceholder = dto
            });
        }
    }

    public class UpdateWorkSchedulePlaceholderConsumer : IConsumer<UpdateWorkSchedulePlaceholderEto>
    {
        private readonly IBus _localbus;
        private readonly IWorkSchedulePlaceholderAppService _appService;

        public UpdateWorkSchedulePlaceholderConsumer(IBus localBus, IWorkSchedulePlaceholderAppService appService)
        {
            _localbus = localBus;
            _appService = appService;
        }

        public async Task Consume(ConsumeContext<UpdateWorkSchedulePlaceholderEto> context)
        {
            WorkSchedulePlaceholderDto dto = context.Message.WorkSchedulePlaceholder;

            // The record to update is chosen by the Id inside the received DTO. The message has no
            // separate key.
            await _appService.UpdateAsync(dto.Id, dto);
            // Published only after UpdateAsync completes without throwing.
            await _localbus.Publish(new WorkSchedulePlaceholderUpdateSubscribedEvent
            {
                WorkSchedulePlaceholder = dto
            });
        }
    }
}
