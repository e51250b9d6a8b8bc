/*
 * MongoDB context bound to the ZWPLMongoDb connection string. It exposes the placeholder
 * collection, and model creation runs ABP's base setup before the extension that registers the
 * ignore-null serialization convention.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Driver;
using Volo.Abp;
using Volo.Abp.Data;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.DbContext
{
    [ConnectionStringName("ZWPLMongoDb")]
    public class ZWMongoDbContext : AbpMongoDbContext, IZWMongoDbContext
    {
        public IMongoCollection<WorkSchedulePlaceholderEntity> WorkSchedulePlaceholder =>
            Collection<WorkSchedulePlaceholderEntity>();


        protected override void CreateModel(IMongoModelBuilder modelBuilder)
        {
            base.CreateModel(modelBuilder);
            // Calls the extension method in ZWMongoDbContextExtensions, not an options Configure.
            modelBuilder.Configure();
        }
    }
}
