/*
 * Top-level module that combines Autofac, the application layer and the MongoDB layer, and
 * switches off unit-of-work transactions.
 */
using Volo.Abp.Autofac;
using Volo.Abp.Modularity;
using Volo.Abp.Uow;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application;
using ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB;

namespace ZENVELIX.Common.Placeholders.WorkSchedule
{

    [DependsOn(
        typeof(AbpAutofacModule),
        typeof(WorkSchedulePlaceholderLibApplicationModule),
        typeof(WorkSchedulePlaceholderLibMongoDbModule)

        )]
    public class WorkSchedulePlaceholderLibHostModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpUnitOfWorkDefaultOptions>(options =>
            {
                // With transactions disabled, units of work run without MongoDB transactions. Each
                // write takes effect on its own, and an error later in the same unit does not undo
                // earlier writes.
                options.TransactionBehavior = UnitOfWorkTransactionBehavior.Disabled;
            });
        }
    }
}
