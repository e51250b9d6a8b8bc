/*
 * Domain service that passes creation, full replacement and publishing of work schedule
 * placeholders to the repository. It adds no checks of its own, so its failures and return values
 * are exactly those of the repository methods.
 */
using Volo.Abp.Domain.Services;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

public class WorkSchedulePlaceholderManager : DomainService
{
    private readonly IWorkSchedulePlaceholderRepository _repository;


    public WorkSchedulePlaceholderManager(IWorkSchedulePlaceholderRepository repository)
    {
        _repository = repository;
    }

    public async Task<WorkSchedulePlaceholderEntity> CreateAsync(WorkSchedulePlaceholderEntity workSchedulePlaceholder)
    {
        return await _repository.CreateAsync(workSchedulePlaceholder);
    }

    public async Task<WorkSchedulePlaceholderEntity> UpdateAsync(Guid id,WorkSchedulePlaceholderEntity workSchedulePlaceholder)
    {
        return await _repository.UpdateAsync(id, workSchedulePlaceholder);
    }

    /// <summary>
    /// Returns false when no document matched or the flag was already true, because nothing was
    /// modified in either case.
    /// </summary>
    public async Task<bool> UpdateAsPublished(Guid workScheduleId)
    {
        return await _repository.UpdateAsPublished(workScheduleId);
    }
}
