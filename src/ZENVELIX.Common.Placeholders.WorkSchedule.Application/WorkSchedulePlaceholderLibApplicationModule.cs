/*
 * Registers this assembly with ABP object mapping. The module depends on AutoMapper, the domain
 * module and ABP's application layers. When services are configured, it makes AutoMapper the
 * object mapper for this module and loads every AutoMapper profile found in this assembly.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application
{
    [DependsOn(
        typeof(AbpAutoMapperModule),
        typeof(WorkSchedulePlaceholderLibDomainModule),
        typeof(AbpDddApplicationModule),
        typeof(AbpDddApplicationContractsModule)
        )]
    public class WorkSchedulePlaceholderLibApplicationModule :AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddAutoMapperObjectMapper<WorkSchedulePlaceholderLibApplicationModule>();
            Configure<AbpAutoMapperOptions>(options =>
            {
                options.AddMaps<WorkSchedulePlaceholderLibApplicationModule>();

            });
        }

    }
}
