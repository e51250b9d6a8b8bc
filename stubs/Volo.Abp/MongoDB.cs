// Stand-in for the ABP Framework's MongoDB integration (Volo.Abp.MongoDB, Volo.Abp.Data), which no registry here
// serves; written from this library's callers, over the real MongoDB.Driver. The context provider reads the
// connection string named by the context's [ConnectionStringName] from the host's configuration, keeps one
// MongoClient per connection string and calls CreateModel once per context type before handing out a context.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using MongoDB.Driver;
using Volo.Abp.Data;
using Volo.Abp.Modularity;

namespace Volo.Abp.Data
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ConnectionStringNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace Volo.Abp.MongoDB
{
    public class AbpMongoDbModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            BsonSerializer.TryRegisterSerializer(new GuidSerializer(GuidRepresentation.Standard));
        }
    }

    public interface IMongoModelBuilder;

    public interface IAbpMongoDbContext
    {
        IMongoCollection<T> Collection<T>();
    }

    public abstract class AbpMongoDbContext : IAbpMongoDbContext
    {
        internal static readonly ConcurrentDictionary<string, MongoClient> Clients = new();

        internal IMongoDatabase Database { get; set; }

        public IMongoCollection<T> Collection<T>()
        {
            // The collection is always named after the type; ABP takes the name from the model
            // that CreateModel configures, which this stub's empty builder cannot change.
            return Database.GetCollection<T>(typeof(T).Name);
        }

        protected internal virtual void CreateModel(IMongoModelBuilder modelBuilder)
        {
        }
    }

    public interface IMongoDbContextProvider<TMongoDbContext> where TMongoDbContext : IAbpMongoDbContext
    {
        Task<TMongoDbContext> GetDbContextAsync();
    }

    public class MongoDbContextProvider<TMongoDbContext>(IConfiguration configuration) : IMongoDbContextProvider<TMongoDbContext>
        where TMongoDbContext : AbpMongoDbContext, new()
    {
        static MongoDbContextProvider()
        {
            new TMongoDbContext().CreateModel(new MongoModelBuilder());
        }

        public Task<TMongoDbContext> GetDbContextAsync()
        {
            var connectionStringName = typeof(TMongoDbContext).GetCustomAttribute<ConnectionStringNameAttribute>().Name;
            // Read straight from configuration; ABP resolves it through its connection string
            // resolver, which can pick a tenant's own string.
            var url = MongoUrl.Create(configuration.GetConnectionString(connectionStringName));
            var client = AbpMongoDbContext.Clients.GetOrAdd(url.ToString(), _ => new MongoClient(url));
            return Task.FromResult(new TMongoDbContext { Database = client.GetDatabase(url.DatabaseName) });
        }

        private sealed class MongoModelBuilder : IMongoModelBuilder;
    }

    public class AbpMongoDbContextRegistrationOptions
    {
        public bool IncludeAllEntitiesInDefaultRepositories { get; private set; }

        public void AddDefaultRepositories(bool includeAllEntities = false)
        {
            IncludeAllEntitiesInDefaultRepositories = includeAllEntities;
        }
    }

    public static class AbpMongoDbServiceCollectionExtensions
    {
        public static IServiceCollection AddMongoDbContext<TMongoDbContext>(this IServiceCollection services,
            Action<AbpMongoDbContextRegistrationOptions> optionsBuilder)
            where TMongoDbContext : AbpMongoDbContext, new()
        {
            // The options are only recorded; ABP's AddDefaultRepositories also registers default
            // repositories for the context's entities.
            optionsBuilder(new AbpMongoDbContextRegistrationOptions());
            return services.AddTransient<IMongoDbContextProvider<TMongoDbContext>, MongoDbContextProvider<TMongoDbContext>>();
        }
    }
}
