/*
 * Registers the placeholder MongoDB context with ABP after the MongoDB and domain modules. Passing
 * true to AddDefaultRepositories requests default repositories for every entity type, not only for
 * aggregate roots.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain;
using ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.DbContext;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB
{
    [DependsOn(
        typeof(AbpMongoDbModule),
        typeof(WorkSchedulePlaceholderLibDomainModule)
        )]
    public class WorkSchedulePlaceholderLibMongoDbModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddMongoDbContext<ZWMongoDbContext>(options =>
            {
                options.AddDefaultRepositories(true);
            });
        }
    }
}
