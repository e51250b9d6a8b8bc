/*
 * Declares the MongoDB context contract exposing the placeholder collection, with ABP resolving
 * its connection from the "ZWPLMongoDb" connection string.
 */
using MongoDB.Driver;
using Volo.Abp.Data;
using Volo.Abp.MongoDB;

using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.DbContext;

[ConnectionStringName("ZWPLMongoDb")]
public interface IZWMongoDbContext : IAbpMongoDbContext
{
    IMongoCollection<WorkSchedulePlaceholderEntity> WorkSchedulePlaceholder { get; }
}
