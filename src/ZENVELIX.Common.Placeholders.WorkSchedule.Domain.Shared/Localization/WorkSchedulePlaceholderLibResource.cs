/*
 * Empty marker type whose attribute names the localization resource that the shared module
 * registers.
 */
using Volo.Abp.Localization;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Domain.Shared.Localization
{
    [LocalizationResourceName("WorkSchedulePlaceholderLib")]
    public class WorkSchedulePlaceholderLibResource
    {
    }
}
