/*
 * Base for this library's application services: setting ObjectMapperContext makes ObjectMapper in
 * subclasses use WorkSchedulePlaceholderLibApplicationModule's mapping configuration.
 */
using Volo.Abp.Application.Services;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.AppService
{
    public class BaseWorkSchedulePlaceholderAppService : ApplicationService
    {
        public BaseWorkSchedulePlaceholderAppService()
        {
            ObjectMapperContext = typeof(WorkSchedulePlaceholderLibApplicationModule);
        }
    }
}
