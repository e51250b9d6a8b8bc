/*
 * Runs the example end to end from the command line with a short code and a name. It reads the
 * RabbitMQ and MongoDB settings and starts the subscribing service, then the publishing one. It
 * then creates a placeholder and renames it, waiting after each publish for the matching local
 * event, and finally prints the subscriber's stored copy. It returns 1 on a wrong argument count
 * and 0 when the run completes.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ZENVELIX.Common.Objects.Shared;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.Messaging;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedulePlaceholderPublisher;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain;
using ZENVELIX.Common.Placeholders.WorkSchedule.Example;

if (args.Length != 2)
{
    Console.WriteLine("usage: dotnet run --project example -- SHORTCODE NAME");
    return 1;
}

var settings = new ConfigurationBuilder()
    .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
    .AddEnvironmentVariables()
    .Build();
// Set before either host starts, because the modules pass these values to their bus registrations
// while being configured.
ExampleServices.RabbitMqHost = settings["RabbitMq:Host"];
ExampleServices.CreateQueue = settings["RabbitMq:CreateQueue"];
ExampleServices.UpdateQueue = settings["RabbitMq:UpdateQueue"];
// Each service gets its own database by appending its name to the shared MongoDB URL.
using var subscriber = await ExampleServices.StartAsync<SubscribingServiceModule>($"{settings["MongoDb:Url"]}/WorkScheduleSubscriber");
using var publisher = await ExampleServices.StartAsync<PublishingServiceModule>($"{settings["MongoDb:Url"]}/WorkSchedulePublisher");

var publisherService = publisher.Services.GetRequiredService<IWorkSchedulePlaceholderPublisherAppService>();
var placeholder = new WorkSchedulePlaceholderDto
{
    Id = Guid.NewGuid(),
    ShortCode = args[0],
    WorkScheduleName = new() { ["en"] = new NameProperty { Name = args[1] } }
};
await publisherService.CreateWorkSchedulePlaceholderAndPublish(placeholder);
// Waiting here ensures the subscriber has consumed the create before the update is published.
await LocalEventPrinter.WaitForAsync<WorkSchedulePlaceholderCreateSubscribedEvent>(placeholder.Id);

placeholder.WorkScheduleName["en"].Name = $"{args[1]} (updated)";
await publisherService.UpdateWorkSchedulePlaceholderAndPublish(placeholder);
await LocalEventPrinter.WaitForAsync<WorkSchedulePlaceholderUpdateSubscribedEvent>(placeholder.Id);

// Single throws unless exactly one returned placeholder has the new id.
var copy = (await subscriber.Services.GetRequiredService<IWorkSchedulePlaceholderRepository>().GetUnpublishedWorkSchedules())
    .Single(p => p.Id == placeholder.Id);
Console.WriteLine($"Subscriber's copy: {copy.Id} {copy.ShortCode} {copy.WorkScheduleName["en"].Name}");

await publisher.StopAsync();
await subscriber.StopAsync();
return 0;
