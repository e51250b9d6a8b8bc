/*
 * Declares an application service that publishes work schedule placeholder events, one method per
 * event type, each taking its own ETO and returning a Task with no result.
 */
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging
{
    public interface IWorkSchedulePlaceholderEventPublisherAppService : IApplicationService
    {
        Task PublishCreatedWorkSchedulePlh(
            CreateWorkSchedulePlaceholderEto createWorkSchedulePlaceholderEto
        );

        Task PublishUpdatedWorkSchedulePlh(
            UpdateWorkSchedulePlaceholderEto updateWorkSchedulePlaceholderEto
        );
    }
}
