using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MongoDb;
using MongoDB.Driver;
using Volo.Abp.MongoDB;
using Xunit;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedulePlaceholderPublisher;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Example;
using ZENVELIX.Common.Placeholders.WorkSchedule.MongoDB.DbContext;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Tests;

public class MessagingFixture : IAsyncLifetime
{
    public IHost Publisher { get; private set; }

    public IHost Subscriber { get; private set; }

    public async Task InitializeAsync()
    {
        // Port 0 lets the operating system pick a free port, which is read back through Port for
        // the connection strings.
        var mongo = new MongoServerStandIn(0);
        // Deliberately not awaited: ServeAsync accepts clients in an endless loop and is left
        // running while the tests use it.
        _ = mongo.ServeAsync();
        Environment.SetEnvironmentVariable("DOTNET_ENVIRONMENT", "Development"); // validates scopes, as a developer's run does
        ExampleServices.RabbitMqHost = "rabbitmq://localhost";
        // A new Guid in each queue name keeps separate runs from sharing queues or picking up each
        // other's leftover messages.
        ExampleServices.CreateQueue = $"test-create-{Guid.NewGuid():N}";
        ExampleServices.UpdateQueue = $"test-update-{Guid.NewGuid():N}";
        Subscriber = await ExampleServices.StartAsync<SubscribingServiceModule>($"mongodb://127.0.0.1:{mongo.Port}/subscriber");
        Publisher = await ExampleServices.StartAsync<PublishingServiceModule>($"mongodb://127.0.0.1:{mongo.Port}/publisher");
    }

    public async Task DisposeAsync()
    {
        await Publisher.StopAsync();
        await Subscriber.StopAsync();
    }
}

public class MessagingTests(MessagingFixture fixture) : IClassFixture<MessagingFixture>
{
    private readonly IWorkSchedulePlaceholderPublisherAppService _publisher =
        fixture.Publisher.Services.GetRequiredService<IWorkSchedulePlaceholderPublisherAppService>();

    /// <summary>
    /// Reads the entity straight from the service's own MongoDB collection, past its app services;
    /// SingleAsync throws unless exactly one document has the id.
    /// </summary>
    private static async Task<WorkSchedulePlaceholderEntity> StoredAsync(IHost service, Guid id)
    {
        var dbContext = await service.Services.GetRequiredService<IMongoDbContextProvider<ZWMongoDbContext>>().GetDbContextAsync();
        return await dbContext.WorkSchedulePlaceholder.Find(p => p.Id == id).SingleAsync();
    }

    [Fact]
    public async Task CreateWorkSchedulePlaceholderAndPublish_marks_it_published_and_the_subscriber_stores_it()
    {
        var placeholder = StorageTests.NewPlaceholder("Day shift");

        await _publisher.CreateWorkSchedulePlaceholderAndPublish(placeholder);

        // The subscriber's database is read only after its local create event has arrived.
        Assert.Equal("Day shift", (await LocalEventPrinter.WaitForAsync<WorkSchedulePlaceholderCreateSubscribedEvent>(placeholder.Id)).WorkScheduleName["en"].Name);
        Assert.True((await StoredAsync(fixture.Publisher, placeholder.Id)).IsPublished);
        Assert.Equal("Day shift", (await StoredAsync(fixture.Subscriber, placeholder.Id)).WorkScheduleName["en"].Name);
    }

    [Fact]
    public async Task UpdateWorkSchedulePlaceholderAndPublish_replaces_it_in_both_services()
    {
        var placeholder = StorageTests.NewPlaceholder("Day shift");
        await _publisher.CreateWorkSchedulePlaceholderAndPublish(placeholder);
        // The create event is awaited before renaming, so the update is published only after the
        // subscriber has consumed the create.
        await LocalEventPrinter.WaitForAsync<WorkSchedulePlaceholderCreateSubscribedEvent>(placeholder.Id);
        placeholder.WorkScheduleName["en"].Name = "Late shift";

        await _publisher.UpdateWorkSchedulePlaceholderAndPublish(placeholder);

        Assert.Equal("Late shift", (await LocalEventPrinter.WaitForAsync<WorkSchedulePlaceholderUpdateSubscribedEvent>(placeholder.Id)).WorkScheduleName["en"].Name);
        Assert.Equal("Late shift", (await StoredAsync(fixture.Publisher, placeholder.Id)).WorkScheduleName["en"].Name);
        Assert.Equal("Late shift", (await StoredAsync(fixture.Subscriber, placeholder.Id)).WorkScheduleName["en"].Name);
    }

    [Fact]
    public async Task Publishing_a_null_placeholder_throws()
    {
        await Assert.ThrowsAsync<ArgumentNullException>(() => _publisher.CreateWorkSchedulePlaceholderAndPublish(null));
        await Assert.ThrowsAsync<ArgumentNullException>(() => _publisher.UpdateWorkSchedulePlaceholderAndPublish(null));
    }
}
