// Stand-in for the ABP Framework's modules and start (Volo.Abp.Modularity, AddApplication), which no registry
// here serves; written from this library's callers. AddApplication runs each module reached through DependsOn
// once, dependencies first, and registers by convention the application services, domain services and MongoDB
// repositories of the modules' assemblies, as themselves and as their I<ClassName> interface.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories.MongoDB;
using Volo.Abp.Domain.Services;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.Modularity
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
    {
        public Type[] DependedTypes { get; } = dependedTypes;
    }

    public class ServiceConfigurationContext(IServiceCollection services)
    {
        public IServiceCollection Services { get; } = services;
    }

    public abstract class AbpModule
    {
        internal ServiceConfigurationContext ServiceConfigurationContext { get; set; }

        /// <summary>
        /// Only this hook is run. ABP modules also have PreConfigureServices, PostConfigureServices
        /// and application initialization and shutdown hooks, which this stub neither declares nor
        /// calls.
        /// </summary>
        public virtual void ConfigureServices(ServiceConfigurationContext context)
        {
        }

        protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class
        {
            ServiceConfigurationContext.Services.Configure(configureOptions);
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpApplicationServiceCollectionExtensions
    {
        /// <summary>
        /// This only configures services and returns the collection; ABP's AddApplication returns
        /// an application object whose initialization must still be run on the built service
        /// provider.
        /// </summary>
        public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services)
            where TStartupModule : AbpModule
        {
            var moduleTypes = new List<Type>();
            AddWithDependencies(typeof(TStartupModule), moduleTypes);

            services.TryAddSingleton<ICurrentTenant, CurrentTenant>();
            foreach (var type in moduleTypes.Select(t => t.Assembly).Distinct().SelectMany(a => a.GetTypes()).Where(IsConventional))
            {
                services.AddTransient(type, provider =>
                {
                    var service = ActivatorUtilities.CreateInstance(provider, type);
                    type.GetProperty(nameof(ApplicationService.LazyServiceProvider)).SetValue(service, provider);
                    return service;
                });
                var serviceInterface = type.GetInterface("I" + type.Name);
                if (serviceInterface != null)
                {
                    services.AddTransient(serviceInterface, provider => provider.GetRequiredService(type));
                }
            }

            var context = new ServiceConfigurationContext(services);
            foreach (var module in moduleTypes.Select(t => (AbpModule)Activator.CreateInstance(t)))
            {
                module.ServiceConfigurationContext = context;
                module.ConfigureServices(context);
            }
            return services;
        }

        private static void AddWithDependencies(Type moduleType, List<Type> moduleTypes)
        {
            if (moduleTypes.Contains(moduleType))
            {
                return;
            }
            foreach (var dependency in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(a => a.DependedTypes))
            {
                AddWithDependencies(dependency, moduleTypes);
            }
            moduleTypes.Add(moduleType);
        }

        private static bool IsConventional(Type type)
        {
            return type.IsClass && !type.IsAbstract &&
                (type.IsSubclassOf(typeof(ApplicationService)) || type.IsSubclassOf(typeof(DomainService)) || IsMongoDbRepository(type.BaseType));
        }

        private static bool IsMongoDbRepository(Type type)
        {
            return type != null &&
                (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MongoDbRepository<,,>) || IsMongoDbRepository(type.BaseType));
        }
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }

    public interface ICurrentTenant
    {
        Guid? Id { get; }

        IDisposable Change(Guid? id);
    }

    public class CurrentTenant : ICurrentTenant
    {
        private readonly AsyncLocal<Guid?> _id = new();

        public Guid? Id => _id.Value;

        /// <summary>
        /// Takes only an id; ABP's Change also takes an optional tenant name, and its
        /// ICurrentTenant also exposes the tenant name and IsAvailable.
        /// </summary>
        public IDisposable Change(Guid? id)
        {
            var parentId = _id.Value;
            _id.Value = id;
            return new TenantScope(() => _id.Value = parentId);
        }

        private sealed class TenantScope(Action restore) : IDisposable
        {
            public void Dispose() => restore();
        }
    }
}

namespace Volo.Abp
{
    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName) where T : class
        {
            return value ?? throw new ArgumentNullException(parameterName);
        }
    }
}
