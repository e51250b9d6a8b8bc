/*
 * Domain layer module with no configuration of its own; it only brings in ABP's DDD domain module.
 */
using Volo.Abp.Domain;
using Volo.Abp.Modularity;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Domain
{
    [DependsOn(
        typeof(AbpDddDomainModule)
        )]
    public class WorkSchedulePlaceholderLibDomainModule: AbpModule
    {


    }
}
