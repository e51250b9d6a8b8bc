// Stand-in for ABP Framework options and markers (virtual files, localization, validation, unit of work) that this
// library's modules configure and nothing here reads; no registry here serves ABP. They hold what they are given.
using System.Reflection;
using Volo.Abp.Modularity;

namespace Volo.Abp.VirtualFileSystem
{
    public class AbpVirtualFileSystemOptions
    {
        public VirtualFileSetList FileSets { get; } = [];
    }

    public class VirtualFileSetList : List<Assembly>
    {
        /// <summary>
        /// Only records the assembly; ABP's AddEmbedded also takes an optional base namespace and
        /// folder and serves the embedded files as virtual files.
        /// </summary>
        public void AddEmbedded<T>()
        {
            Add(typeof(T).Assembly);
        }
    }
}

namespace Volo.Abp.Localization
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizationResourceNameAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }

    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = [];
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        public LocalizationResource Add<TResource>(string defaultCultureName)
        {
            var resource = new LocalizationResource(typeof(TResource), defaultCultureName);
            Add(typeof(TResource), resource);
            return resource;
        }
    }

    public class LocalizationResource(Type resourceType, string defaultCultureName)
    {
        public Type ResourceType { get; } = resourceType;

        public string DefaultCultureName { get; } = defaultCultureName;

        public List<Type> BaseResourceTypes { get; } = [];

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types);
            return this;
        }
    }
}

namespace Volo.Abp.Localization.ExceptionHandling
{
    public class AbpExceptionLocalizationOptions
    {
        public Dictionary<string, Type> ErrorCodeNamespaceMappings { get; } = [];

        public void MapCodeNamespace(string errorCodeNamespace, Type type)
        {
            ErrorCodeNamespaceMappings[errorCodeNamespace] = type;
        }
    }
}

namespace Volo.Abp.Validation
{
    public class AbpValidationModule : AbpModule;
}

namespace Volo.Abp.Validation.Localization
{
    public class AbpValidationResource;
}

namespace Volo.Abp.Uow
{
    public class AbpUnitOfWorkDefaultOptions
    {
        public UnitOfWorkTransactionBehavior TransactionBehavior { get; set; }
    }

    public enum UnitOfWorkTransactionBehavior
    {
        Auto,
        Enabled,
        Disabled
    }
}
