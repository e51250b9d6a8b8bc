/*
 * Defines the multi-tenant, fully audited aggregate stored for a work schedule placeholder. It
 * holds localized company and schedule names keyed by string, a validity date range, weekday
 * settings and an optional time margin. The constructor fills the scheduling fields and the
 * creation time. WorkArrangement, IsPublished, bUpdateEmployeeWorkMap and CrudType stay at their
 * defaults until they are set through their public setters.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;
using ZENVELIX.Common.Objects.Attendance.WorkSchedules.WorkArrangments;
using ZENVELIX.Common.Objects.Shared;
using ZENVELIX.Common.Enums.Shared;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules
{
    public class WorkSchedulePlaceholderEntity : FullAuditedAggregateRoot<Guid>, IMultiTenant
    {
        /// <summary>
        /// Because the setter is protected, the tenant can only be assigned through the constructor
        /// or by a subclass.
        /// </summary>
        public Guid? TenantId { get; protected set; }

        public Guid CompanyId { get; set; }

        public Dictionary<string, NameProperty> CompanyName { get; set; }

        public Dictionary<string, NameProperty> WorkScheduleName { get; set; }

        public string ShortCode { get; set; }

        public bool IsActive { get; set; }

        public DateOnly StartsFrom { get; set; }

        public DateOnly EndsOn { get; set; }

        public WeekdaysEnum WeekStartsOn { get; set; }

        public WeekdaysEnum WorkWeekStartsOn { get; set; }

        public WeekdaysEnum WorkWeekEndsOn { get; set; }

        public WorkScheduleTypeEnum WorkScheduleType { get; set; }

        /// <summary>
        /// MarginFrom and MarginTo are stored whatever this flag holds; the constructor does not
        /// check them against it.
        /// </summary>
        public bool IsMarginAllowed { get; set; }

        public TimeSpan MarginFrom { get; set; }

        public TimeSpan MarginTo { get; set; }

        public WorkArrangement WorkArrangement { get; set; }

        public bool IsPublished { get; set; }

        public bool bUpdateEmployeeWorkMap { get; set; }

        public string? CrudType { get; set; }

        /// <summary>
        /// Leaves every property at its default, so the dictionaries, ShortCode and WorkArrangement
        /// are null until they are assigned.
        /// </summary>
        public WorkSchedulePlaceholderEntity() { }

        public WorkSchedulePlaceholderEntity(
            Guid? tenantId,
            Guid id,
            Guid companyId,
            Dictionary<string, NameProperty> companyName,
            Dictionary<string, NameProperty> workScheduleName,
            string shortCode,
            bool isActive,
            DateOnly startsFrom,
            DateOnly endsOn,
            WeekdaysEnum weekStartsOn,
            WeekdaysEnum workWeekStartsOn,
            WeekdaysEnum workWeekEndsOn,
            WorkScheduleTypeEnum workScheduleType,
            bool isMarginAllowed,
            TimeSpan marginFrom,
            TimeSpan marginTo
            )
        {
            TenantId = tenantId;
            Id = id;

            CompanyId = companyId;
            CompanyName = companyName;
            WorkScheduleName = workScheduleName;
            ShortCode = shortCode;

            IsActive = isActive;
            StartsFrom = startsFrom;
            EndsOn = endsOn;

            WeekStartsOn = weekStartsOn;
            WorkWeekStartsOn = workWeekStartsOn;
            WorkWeekEndsOn = workWeekEndsOn;

            WorkScheduleType = workScheduleType;
            IsMarginAllowed = isMarginAllowed;
            MarginFrom = marginFrom;
            MarginTo = marginTo;

            // Set here because the repository inserts through the MongoDB driver directly, and ABP
            // does not fill creation audit fields on that path.
            CreationTime = DateTime.UtcNow;

        }
    }
}
