/*
 * Defines the Guid-keyed domain repository for WorkSchedulePlaceholderEntity, adding to ABP's
 * generic IRepository members a query for unpublished schedules and create, update and
 * publish-marking operations that mirror the application service contract.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Domain
{
    public interface IWorkSchedulePlaceholderRepository
        : IRepository<WorkSchedulePlaceholderEntity, Guid>
    {
        /// <summary>
        /// The result is an already-materialized List, not a queryable.
        /// </summary>
        public Task<List<WorkSchedulePlaceholderEntity>> GetUnpublishedWorkSchedules();
        public Task<WorkSchedulePlaceholderEntity> CreateAsync(
            WorkSchedulePlaceholderEntity workSchedulePlaceholder
        );

        /// <summary>
        /// Overloads the inherited UpdateAsync(entity) by taking the key separately.
        /// </summary>
        public Task<WorkSchedulePlaceholderEntity> UpdateAsync(
            Guid id,
            WorkSchedulePlaceholderEntity workSchedulePlaceholder
        );

        /// <summary>
        /// Needs only the key and returns a bool rather than the entity.
        /// </summary>
        public Task<bool> UpdateAsPublished(Guid workScheduleId);
    }
}
