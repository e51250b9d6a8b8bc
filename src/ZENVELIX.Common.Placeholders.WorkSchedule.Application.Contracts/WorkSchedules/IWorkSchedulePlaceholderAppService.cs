/*
 * Declares the application-layer contract for creating, updating and publish-marking work schedule
 * placeholders, exchanging WorkSchedulePlaceholderDto values rather than domain entities.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules
{
    public interface IWorkSchedulePlaceholderAppService : IApplicationService
    {
        Task<WorkSchedulePlaceholderDto> CreateAsync(
            WorkSchedulePlaceholderDto workSchedulePlaceholder
        );

        /// <summary>
        /// Takes the record's key as a separate argument from the DTO body.
        /// </summary>
        Task<WorkSchedulePlaceholderDto> UpdateAsync(
            Guid id,
            WorkSchedulePlaceholderDto workSchedulePlaceholder
        );

        /// <summary>
        /// Returns only a bool flag, not a refreshed DTO.
        /// </summary>
        Task<bool> UpdateAsPublished(Guid workScheduleId);
    }
}
