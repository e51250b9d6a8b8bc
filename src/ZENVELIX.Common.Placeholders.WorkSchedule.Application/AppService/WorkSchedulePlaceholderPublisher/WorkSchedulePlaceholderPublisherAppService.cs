/*
 * Pairs each save with a publish. Each method first writes the placeholder through
 * IWorkSchedulePlaceholderAppService, then sends the DTO returned by that save, wrapped in an Eto,
 * through the event publisher. Create then asks the app service to mark the record published, but
 * only after the publish call returns. If publishing throws, the record stays saved but unmarked.
 * Update marks nothing.
 */
using Volo.Abp.MultiTenancy;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedulePlaceholderPublisher;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.AppService.WorkSchedulePlaceholderPublisher
{
    public class WorkSchedulePlaceholderPublisherAppService : BaseWorkSchedulePlaceholderAppService, IWorkSchedulePlaceholderPublisherAppService
    {
        private readonly IWorkSchedulePlaceholderAppService _appService;
        private readonly IWorkSchedulePlaceholderEventPublisherAppService _workSchedulePlaceholderEventPublisherApp;

        public WorkSchedulePlaceholderPublisherAppService(IWorkSchedulePlaceholderAppService appService,IWorkSchedulePlaceholderEventPublisherAppService workSchedulePlaceholderEventPublisherApp) : base()
        {
            _appService = appService;
            _workSchedulePlaceholderEventPublisherApp =workSchedulePlaceholderEventPublisherApp;
        }

        public async Task CreateWorkSchedulePlaceholderAndPublish(WorkSchedulePlaceholderDto input)
        {
            // A null input is rejected before anything is written.
            if (input is null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var workSchedule = await _appService.CreateAsync(input);
            // If the save returns null, both the publish and the published mark are skipped, and
            // the method finishes without error.
            if (workSchedule is not null)
            {
                // The Eto carries the DTO returned by CreateAsync rather than the caller's input,
                // so subscribers get what the manager returned.
                await _workSchedulePlaceholderEventPublisherApp.PublishCreatedWorkSchedulePlh(new CreateWorkSchedulePlaceholderEto
                {
                    WorkSchedulePlaceholder = workSchedule
                });
                // The id comes from the saved DTO, which is where the manager's result is held.
                await _appService.UpdateAsPublished(workSchedule.Id);
            }
        }
        public async Task UpdateWorkSchedulePlaceholderAndPublish(WorkSchedulePlaceholderDto input)
        {
            if (input is null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // The record to change is chosen by the input's own inherited Id, and the same DTO
            // supplies the new values.
            var workSchedule = await _appService.UpdateAsync(input.Id,input);
            if (workSchedule is not null)
            {
                await _workSchedulePlaceholderEventPublisherApp.PublishUpdatedWorkSchedulePlh(new UpdateWorkSchedulePlaceholderEto
                {
                    WorkSchedulePlaceholder = workSchedule
                });
            }
        }
    }
}
