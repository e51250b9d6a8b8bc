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
        private readonly IWorkSchedulePlaceholderRMQBus _busControl;

        public WorkSchedulePlaceholderEventPublisherAppService(IWorkSchedulePlaceholderRMQBus bus) : base()
        {
            _busControl = bus;
        }

        public async Task PublishCreatedWorkSchedulePlh(CreateWorkSchedulePlaceholderEto createWorkSchedulePlaceholderEto)
        {
            await _busControl.Publish<CreateWorkSchedulePlaceholderEto>(new
            {
                createWorkSchedulePlaceholderEto.WorkSchedulePlaceholder
            });
        }

        public async Task PublishUpdatedWorkSchedulePlh(UpdateWorkSchedulePlaceholderEto updateWorkSchedulePlaceholderEto)
        {
            await _busControl.Publish<UpdateWorkSchedulePlaceholderEto>(new
            {
                updateWorkSchedulePlaceholderEto.WorkSchedulePlaceholder
            });

        }
    }
}
