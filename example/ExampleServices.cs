/*
 * Starts the example's two ABP hosts and watches what the subscribing one receives.
 * ExampleServices holds the RabbitMQ host and queue names as static settings. Both module classes
 * read these settings inside ConfigureServices, so callers must set them before StartAsync.
 * StartAsync builds a generic host whose MongoDB connection string is its argument, adds the given
 * module tree and starts the host. The publishing module registers only the publisher bus. The
 * subscribing module adds an in-memory MassTransit bus carrying LocalEventPrinter beside the
 * consumer bus, and LocalEventPrinter pairs each consumed local event with any caller waiting on
 * the same event type and placeholder id.
 */
using System.Collections.Concurrent;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Volo.Abp.Modularity;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Messaging.Shared;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Example;

// The two services of the example, each an ABP host with its own MongoDB database.
public static class ExampleServices
{
    /// <summary>
    /// Like the two queue names below, this is copied into the bus registration during
    /// ConfigureServices, so a change made after a host is built does not reach that host.
    /// </summary>
    public static string RabbitMqHost { get; set; }

    public static string CreateQueue { get; set; }

    public static string UpdateQueue { get; set; }

    public static async Task<IHost> StartAsync<TModule>(string mongoDbConnectionString) where TModule : AbpModule
    {
        var builder = Host.CreateApplicationBuilder();
        // Keeps console output to warnings and above, so the event lines that Print writes stand
        // out.
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Configuration["ConnectionStrings:ZWPLMongoDb"] = mongoDbConnectionString;
        // Makes host.StartAsync below return only once the MassTransit buses have started, so a
        // caller can publish straight after StartAsync without the bus still coming up.
        builder.Services.Configure<MassTransitHostOptions>(options => options.WaitUntilStarted = true);
        builder.Services.AddApplication<TModule>();
        var host = builder.Build();
        await host.StartAsync();
        return host;
    }
}

// A service that owns work schedules and publishes their placeholders.
[DependsOn(typeof(WorkSchedulePlaceholderLibHostModule))]
public class PublishingServiceModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.RegisterWorkSchedulePlaceholderPublisherBus(ExampleServices.RabbitMqHost);
    }
}

// A service that keeps its own copy, with a default in-memory bus as the local bus that the consumers publish to.
[DependsOn(typeof(WorkSchedulePlaceholderLibHostModule))]
public class SubscribingServiceModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddMassTransit(x =>
        {
            x.AddConsumer<LocalEventPrinter>();
            // ConfigureEndpoints gives each consumer registered above, here LocalEventPrinter, a
            // receive endpoint on this in-memory bus; that is where it consumes the local events.
            x.UsingInMemory((busContext, cfg) => cfg.ConfigureEndpoints(busContext));
        });
        context.RegisterWorkSchedulePlaceholderConsumerBus(ExampleServices.RabbitMqHost, ExampleServices.CreateQueue, ExampleServices.UpdateQueue);
    }
}

// Prints each local event of the subscribing service, and lets a caller wait for one.
public class LocalEventPrinter : IConsumer<WorkSchedulePlaceholderCreateSubscribedEvent>, IConsumer<WorkSchedulePlaceholderUpdateSubscribedEvent>
{
    /// <summary>
    /// Keyed by event type and placeholder id, so a create and an update for the same placeholder
    /// are waited on separately. Whichever of Print or WaitForAsync comes first creates the entry,
    /// and entries are never removed, so a second event of the same type and id leaves the first
    /// result in place.
    /// </summary>
    private static readonly ConcurrentDictionary<(Type, Guid), TaskCompletionSource<WorkSchedulePlaceholderDto>> Received = new();

    public Task Consume(ConsumeContext<WorkSchedulePlaceholderCreateSubscribedEvent> context)
    {
        return Print(context.Message, context.Message.WorkSchedulePlaceholder);
    }

    public Task Consume(ConsumeContext<WorkSchedulePlaceholderUpdateSubscribedEvent> context)
    {
        return Print(context.Message, context.Message.WorkSchedulePlaceholder);
    }

    public static Task<WorkSchedulePlaceholderDto> WaitForAsync<TEvent>(Guid placeholderId)
    {
        // Throws a TimeoutException if no matching event has arrived within 30 seconds; an event
        // that arrived before this call completes the task at once.
        return Arrival(typeof(TEvent), placeholderId).Task.WaitAsync(TimeSpan.FromSeconds(30));
    }

    private static Task Print(object localEvent, WorkSchedulePlaceholderDto placeholder)
    {
        Console.WriteLine($"{localEvent.GetType().Name}: {placeholder.Id} {placeholder.ShortCode} {placeholder.WorkScheduleName["en"].Name}");
        // TrySetResult instead of SetResult, so a repeated event for an already completed entry is
        // ignored rather than throwing.
        Arrival(localEvent.GetType(), placeholder.Id).TrySetResult(placeholder);
        return Task.CompletedTask;
    }

    private static TaskCompletionSource<WorkSchedulePlaceholderDto> Arrival(Type eventType, Guid placeholderId)
    {
        // RunContinuationsAsynchronously keeps a waiter's continuation from running inline on the
        // consumer's thread inside TrySetResult.
        return Received.GetOrAdd((eventType, placeholderId), _ => new(TaskCreationOptions.RunContinuationsAsynchronously));
    }
}
