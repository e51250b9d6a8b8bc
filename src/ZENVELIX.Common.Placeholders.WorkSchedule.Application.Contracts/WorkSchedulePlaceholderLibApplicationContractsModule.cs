/*
 * ABP module for the contracts layer. Its DependsOn list makes ABP load the shared domain, DDD
 * application-contracts and authorization modules first.
 */
using Volo.Abp.Application;
using Volo.Abp.Authorization;
using Volo.Abp.Modularity;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts
{
    [DependsOn(
        typeof(Domain.Shared.WorkSchedulePlaceholderLibDomainSharedModule),
        typeof(AbpDddApplicationContractsModule),
        typeof(AbpAuthorizationModule)
        )]
    public class WorkSchedulePlaceholderLibApplicationContractsModule : AbpModule
    {
    }
}
