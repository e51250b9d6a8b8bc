/*
 * Extension that the context calls while building its model; it registers a process-wide MongoDB
 * serialization convention.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;
using Volo.Abp;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.DbContext
{
    public static class ZWMongoDbContextExtensions
    {
        public static void Configure(this IMongoModelBuilder builder)
        {
            Check.NotNull(builder, nameof(builder));

            // The predicate t => true applies the convention to every type mapped afterwards, so
            // null members of any class are left out of stored documents instead of being written
            // as null.
            ConventionRegistry.Register(
                "Ignore null values",
                new ConventionPack
                 {
                     new IgnoreIfNullConvention(true)
                 },
                t => true);
        }
    }
}
