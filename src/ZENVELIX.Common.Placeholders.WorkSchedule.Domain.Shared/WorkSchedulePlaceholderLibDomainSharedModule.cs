/*
 * Sets up the shared layer. It embeds this assembly's files into ABP's virtual file system,
 * registers the localization resource with English as its default culture, and maps exception
 * codes to that resource.
 */
using Volo.Abp.Localization.ExceptionHandling;
using Volo.Abp.Localization;
using Volo.Abp.Validation;
using Volo.Abp.Validation.Localization;
using Volo.Abp.Modularity;
using Volo.Abp.VirtualFileSystem;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.Shared.Localization;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Domain.Shared
{
    [DependsOn(
        typeof(AbpValidationModule)
        )]
    public class WorkSchedulePlaceholderLibDomainSharedModule: AbpModule
    {

        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpVirtualFileSystemOptions>(options =>
            {
                options.FileSets.AddEmbedded<WorkSchedulePlaceholderLibDomainSharedModule>();
            });

            Configure<AbpLocalizationOptions>(options =>
            {
                // Inheriting from the validation resource lets lookups fall back to ABP's
                // validation texts when a key is not defined here.
                options.Resources
                    .Add<WorkSchedulePlaceholderLibResource>("en")
                    .AddBaseTypes(typeof(AbpValidationResource));
            });

            Configure<AbpExceptionLocalizationOptions>(options =>
            {
                // Error codes in the ZENVELIX namespace are localized from this resource.
                options.MapCodeNamespace("ZENVELIX", typeof(WorkSchedulePlaceholderLibResource));
            });
        }
    }
}
