/*
 * Carries a work schedule placeholder between the app services, AutoMapper and the bus messages.
 * Update calls use the Id inherited from EntityDto<Guid> to find the record.
 */
using ZENVELIX.Common.Objects.Attendance.WorkSchedules.WorkArrangments;
using ZENVELIX.Common.Objects.Shared;

using Volo.Abp.Application.Dtos;
using ZENVELIX.Common.Enums.Shared;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules
{
    public class WorkSchedulePlaceholderDto : EntityDto<Guid>
    {
        /// <summary>
        /// The setter is protected, so only this type and its subclasses can assign TenantId
        /// directly.
        /// </summary>
        public Guid? TenantId { get; protected set; }
        public Guid CompanyId { get; set; }
        /// <summary>
        /// Both name properties are dictionaries of NameProperty keyed by string, so one
        /// placeholder can hold several names.
        /// </summary>
        public Dictionary<string,NameProperty> CompanyName { get; set; }
        public Dictionary<string, NameProperty> WorkScheduleName { get; set; }
        public string ShortCode { get; set; }
        public bool IsActive { get; set; }
        public DateOnly StartsFrom { get; set; }
        public DateOnly EndsOn { get; set; }
        public WeekdaysEnum WeekStartsOn { get; set; }
        public WeekdaysEnum WorkWeekStartsOn { get; set; }
        public WeekdaysEnum WorkWeekEndsOn { get; set; }
        public WorkScheduleTypeEnum WorkScheduleType { get; set; }

        public bool IsMarginAllowed { get; set; }
        public TimeSpan MarginFrom { get; set; }
        public TimeSpan MarginTo { get; set; }
        public WorkArrangement WorkArrangement { get; set; }
        public bool IsPublished { get; set; }
        public bool bUpdateEmployeeWorkMap { get; set; }
        public string CrudType { get; set; }
	}
}
