// Stand-in for the ABP Framework's domain layer (Volo.Abp.Domain, Volo.Abp.Ddd), which no registry here serves;
// written from this library's callers. A MongoDB repository gets its collection through the context provider and
// the current tenant from the services that created it.
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;
using Volo.Abp.MongoDB;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.Domain
{
    public class AbpDddDomainModule : AbpModule;
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public abstract class FullAuditedAggregateRoot<TKey>
    {
        public TKey Id { get; protected set; }

        public DateTime CreationTime { get; protected set; }
    }
}

namespace Volo.Abp.Domain.Services
{
    public abstract class DomainService
    {
        public IServiceProvider LazyServiceProvider { get; set; }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    /// <summary>
    /// Declares no members here, unlike ABP's, which brings query and CRUD methods.
    /// </summary>
    public interface IRepository<TEntity, TKey>;
}

namespace Volo.Abp.Domain.Repositories.MongoDB
{
    public class MongoDbRepository<TMongoDbContext, TEntity, TKey>(IMongoDbContextProvider<TMongoDbContext> dbContextProvider)
        : IRepository<TEntity, TKey>
        where TMongoDbContext : IAbpMongoDbContext
    {
        public IServiceProvider LazyServiceProvider { get; set; }

        public ICurrentTenant CurrentTenant => LazyServiceProvider.GetRequiredService<ICurrentTenant>();

        protected async Task<IMongoCollection<TEntity>> GetCollectionAsync()
        {
            return (await dbContextProvider.GetDbContextAsync()).Collection<TEntity>();
        }
    }
}
