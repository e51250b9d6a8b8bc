using System.Threading.Tasks;
using Volo.Abp.Application.Services;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging
{
    public interface IWorkSchedulePlaceholderEventPublisherAppService : IApplicationService
    {
        Task PublishCreatedWorkSchedulePlh(
            ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging.CreateWorkSchedulePlaceholderEto createWorkSchedulePlaceholderEto
        );

        Task PublishUpdatedWorkSchedulePlh(
            ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging.UpdateWorkSchedulePlaceholderEto updateWorkSchedulePlaceholderEto
        );
    }
}
