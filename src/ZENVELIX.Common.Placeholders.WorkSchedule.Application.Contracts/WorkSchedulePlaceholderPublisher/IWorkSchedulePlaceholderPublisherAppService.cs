/*
 * Defines the contract for creating or updating a work schedule placeholder from a
 * WorkSchedulePlaceholderDto and then publishing the change as a message.
 */
using System.Threading.Tasks;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedulePlaceholderPublisher
{
    public interface IWorkSchedulePlaceholderPublisherAppService
    {
        Task CreateWorkSchedulePlaceholderAndPublish(WorkSchedulePlaceholderDto input);
        Task UpdateWorkSchedulePlaceholderAndPublish(WorkSchedulePlaceholderDto input);
    }
}
