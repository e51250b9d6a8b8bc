/*
 * Custom MongoDB repository for placeholders that works on the raw collection from the ABP base
 * repository. It lists the current tenant's unpublished schedules, inserts new ones, replaces
 * whole documents by id and sets the published flag, each with a single driver call.
 */
using MongoDB.Driver;
using Volo.Abp.Domain.Repositories.MongoDB;
using Volo.Abp.MongoDB;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.DbContext;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.Repositories
{
    public class WorkSchedulePlaceholderRepository : MongoDbRepository<ZWMongoDbContext,WorkSchedulePlaceholderEntity,Guid>, IWorkSchedulePlaceholderRepository
    {
        private ZWMongoDbContext dbContext;
        private readonly IMongoDbContextProvider<ZWMongoDbContext> dbContextProvider;

        public WorkSchedulePlaceholderRepository(IMongoDbContextProvider<ZWMongoDbContext> dbContextProvider ) : base(dbContextProvider)
        {
            this.dbContextProvider = dbContextProvider;
        }

        /// <summary>
        /// The raw collection does not apply ABP's data filters, so the tenant condition is written
        /// into the query. A null CurrentTenant.Id also matches documents whose TenantId was left
        /// out by the ignore-null convention.
        /// </summary>
        public async Task<List<WorkSchedulePlaceholderEntity>> GetUnpublishedWorkSchedules()
        {
            var collection = await GetCollectionAsync();
            var wsFilter = Builders<WorkSchedulePlaceholderEntity>.Filter.And(
                                    Builders<WorkSchedulePlaceholderEntity>.Filter.Eq(ws => ws.TenantId, CurrentTenant.Id),
                                    Builders<WorkSchedulePlaceholderEntity>.Filter.Eq(ws => ws.IsPublished, false));
            return collection.Find(wsFilter).ToList();
        }
        public async Task<WorkSchedulePlaceholderEntity> CreateAsync(WorkSchedulePlaceholderEntity workSchedulePlaceholder)
        {
            var collection = await GetCollectionAsync();
            // The instance that was passed in is returned unchanged after the insert.
            await collection.InsertOneAsync(workSchedulePlaceholder);

            return workSchedulePlaceholder;
        }
        public async Task<WorkSchedulePlaceholderEntity> UpdateAsync(Guid id, WorkSchedulePlaceholderEntity workSchedulePlaceholder)
        {
            var collection = await GetCollectionAsync();
            // Replaces the whole document, so every field comes from the passed entity. Its Id
            // must equal id, because MongoDB refuses to change a document's _id.
            var updateResult = await collection.ReplaceOneAsync(
                Builders<WorkSchedulePlaceholderEntity>.Filter.Where(o => o.Id == id),
                    workSchedulePlaceholder);

            // IsAcknowledged is checked first because the driver only reports MatchedCount for
            // acknowledged writes. An unacknowledged write, or no document with that id, ends in
            // an ApplicationException that has no message.
            if (!updateResult.IsAcknowledged || updateResult.MatchedCount <= 0)
            {
                throw new ApplicationException();
            }

            return workSchedulePlaceholder;
        }
        public async Task<bool> UpdateAsPublished(Guid workScheduleId)
        {
            var collection = await GetCollectionAsync();
            var filter = Builders<WorkSchedulePlaceholderEntity>.Filter.Eq(ws => ws.Id, workScheduleId);
            var update = Builders<WorkSchedulePlaceholderEntity>.Update.Set(x=>x.IsPublished,true);
            var result = await collection.UpdateOneAsync(filter, update);

            // ModifiedCount stays zero when the document is missing or already published, so both
            // cases return false.
            return result.IsAcknowledged && result.ModifiedCount > 0;
        }

    }
}
