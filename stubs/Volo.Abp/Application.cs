// Stand-in for the ABP Framework's application layer (Volo.Abp.Application, Volo.Abp.AutoMapper), which no registry
// here serves; written from this library's callers. ObjectMapper is the AutoMapper mapper that
// AddAutoMapperObjectMapper<TContext>() registers for the ObjectMapperContext, with the profiles of the assemblies
// given to AbpAutoMapperOptions.AddMaps.
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule;

    public class AbpDddApplicationContractsModule : AbpModule;
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService;

    public abstract class ApplicationService : IApplicationService
    {
        public IServiceProvider LazyServiceProvider { get; set; }

        protected Type ObjectMapperContext { get; set; }

        /// <summary>
        /// An AutoMapper IMapper looked up by context type; ABP's ApplicationService exposes
        /// ObjectMapper as its own IObjectMapper abstraction, and its LazyServiceProvider is an
        /// IAbpLazyServiceProvider rather than a plain IServiceProvider.
        /// </summary>
        protected IMapper ObjectMapper => LazyServiceProvider.GetRequiredKeyedService<IMapper>(ObjectMapperContext);
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperModule : AbpModule;

    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = [];

        public void AddMaps<TModule>()
        {
            Assemblies.Add(typeof(TModule).Assembly);
        }
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddKeyedSingleton<IMapper>(typeof(TContext), (provider, _) =>
                new MapperConfiguration(configuration =>
                    configuration.AddMaps(provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Assemblies)
                ).CreateMapper());
        }
    }
}

namespace Volo.Abp.Authorization
{
    public class AbpAuthorizationModule : AbpModule;
}

namespace Volo.Abp.Autofac
{
    public class AbpAutofacModule : AbpModule;
}
