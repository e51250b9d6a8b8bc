/*
 * Thin layer over WorkSchedulePlaceholderManager. Each write maps the incoming DTO to a
 * WorkSchedulePlaceholderEntity, lets the manager persist it, then maps the entity the manager
 * returns into a new DTO. Both mapping directions are declared in ApplicationAutoMapperProfile.
 */
using System.Linq.Expressions;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.AppService.WorkSchedules
{
    public class WorkSchedulePlaceholderAppService : BaseWorkSchedulePlaceholderAppService, IWorkSchedulePlaceholderAppService
    {
        private readonly WorkSchedulePlaceholderManager _manager;

        public WorkSchedulePlaceholderAppService(WorkSchedulePlaceholderManager manager) : base()
        {
            _manager = manager;
        }

        public async Task<WorkSchedulePlaceholderDto> CreateAsync(WorkSchedulePlaceholderDto workSchedulePlaceholder)
        {
            var inputEntity = ObjectMapper.Map<WorkSchedulePlaceholderDto,WorkSchedulePlaceholderEntity> (workSchedulePlaceholder);
            WorkSchedulePlaceholderEntity entity = await _manager.CreateAsync(inputEntity);
            // Mapping the manager's entity, not the input, means callers see any values the
            // manager set or changed.
            return ObjectMapper.Map<WorkSchedulePlaceholderEntity, WorkSchedulePlaceholderDto>(entity);
        }

        /// <summary>
        /// Hands back the manager's bool unchanged. The publisher ignores it.
        /// </summary>
        public async Task<bool> UpdateAsPublished(Guid workScheduleId)
        {
            return await _manager.UpdateAsPublished(workScheduleId);
            
        }
        /// <summary>
        /// The id is passed apart from the DTO. Both callers shown pass the DTO's own Id here.
        /// </summary>
        public async Task<WorkSchedulePlaceholderDto> UpdateAsync(Guid id,WorkSchedulePlaceholderDto workSchedulePlaceholder)
        {
            var inputEntity = ObjectMapper.Map<WorkSchedulePlaceholderDto, WorkSchedulePlaceholderEntity>(workSchedulePlaceholder);
            WorkSchedulePlaceholderEntity entity = await _manager.UpdateAsync(id, inputEntity);
            return ObjectMapper.Map<WorkSchedulePlaceholderEntity, WorkSchedulePlaceholderDto>(entity);
        }
    }
}
