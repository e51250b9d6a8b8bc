/*
 * Storage tests start a MongoDB server once per test class, boot the library's host module against
 * it, and call the work schedule app service and repository through the resulting service
 * provider. Every fact in StorageTests shares that one database, so each creates rows with fresh
 * Guids and looks them up by id rather than assuming an empty store. Results are compared as JSON
 * text. ModuleTests builds only the contracts module and checks the localization options that it
 * ends up with.
 */
using System.Text.Json;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using MongoDb;
using Volo.Abp.Localization;
using Volo.Abp.Localization.ExceptionHandling;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Validation.Localization;
using Xunit;
using ZENVELIX.Common.Enums.Shared;
using ZENVELIX.Common.Objects.Attendance.WorkSchedules.WorkArrangments;
using ZENVELIX.Common.Objects.Shared;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts;
using ZENVELIX.Common.Placeholders.WorkSchedule.Application.Contracts.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.Shared.Localization;
using ZENVELIX.Common.Placeholders.WorkSchedule.Domain.WorkSchedules;
using ZENVELIX.Common.Placeholders.WorkSchedule.Example;

namespace ZENVELIX.Common.Placeholders.WorkSchedule.Tests;

/// <summary>
/// Through IClassFixture, xUnit creates this once for StorageTests and shares it across all of that
/// class's facts.
/// </summary>
public class StorageFixture : IAsyncLifetime
{
    public IServiceProvider Services { get; private set; }

    public async Task InitializeAsync()
    {
        // Port 0 is passed in, and the Port property is read afterwards to build the connection
        // string.
        var mongo = new MongoServerStandIn(0);
        // The serving task is discarded rather than awaited, so it keeps running while the host
        // starts.
        _ = mongo.ServeAsync();
        Services = (await ExampleServices.StartAsync<WorkSchedulePlaceholderLibHostModule>($"mongodb://127.0.0.1:{mongo.Port}/storage")).Services;
    }

    /// <summary>
    /// Nothing is torn down here.
    /// </summary>
    public Task DisposeAsync() => Task.CompletedTask;
}

public class StorageTests(StorageFixture fixture) : IClassFixture<StorageFixture>
{
    /// <summary>
    /// xUnit builds a new test instance per fact, so these are resolved again each time from the
    /// same shared provider.
    /// </summary>
    private readonly IWorkSchedulePlaceholderAppService _appService = fixture.Services.GetRequiredService<IWorkSchedulePlaceholderAppService>();
    private readonly IWorkSchedulePlaceholderRepository _repository = fixture.Services.GetRequiredService<IWorkSchedulePlaceholderRepository>();

    /// <summary>
    /// Fresh Id and CompanyId values keep rows from different facts apart in the shared database,
    /// and the two-language name checks that a dictionary with several entries round-trips.
    /// </summary>
    public static WorkSchedulePlaceholderDto NewPlaceholder(string name) => new()
    {
        Id = Guid.NewGuid(),
        CompanyId = Guid.NewGuid(),
        CompanyName = new() { ["en"] = new NameProperty { Name = "Company" } },
        WorkScheduleName = new() { ["en"] = new NameProperty { Name = name }, ["fr"] = new NameProperty { Name = name + " (fr)" } },
        ShortCode = "WS-01",
        IsActive = true,
        StartsFrom = new DateOnly(2026, 1, 1),
        EndsOn = new DateOnly(2026, 12, 31),
        WeekStartsOn = WeekdaysEnum.Sunday,
        WorkWeekStartsOn = WeekdaysEnum.Monday,
        WorkWeekEndsOn = WeekdaysEnum.Friday,
        WorkScheduleType = WorkScheduleTypeEnum.Shift,
        IsMarginAllowed = true,
        MarginFrom = TimeSpan.FromMinutes(10),
        MarginTo = TimeSpan.FromMinutes(15),
        WorkArrangement = new WorkArrangement(),
        bUpdateEmployeeWorkMap = true,
        CrudType = "Create"
    };

    /// <summary>
    /// Reads back through the repository instead of the app service. Single throws unless exactly
    /// one unpublished row has this id, so it only works for placeholders that have not been
    /// published.
    /// </summary>
    private async Task<WorkSchedulePlaceholderDto> StoredAsync(Guid id)
    {
        // The mapper is resolved as a keyed service, with the application module type as the key.
        var mapper = fixture.Services.GetRequiredKeyedService<IMapper>(typeof(WorkSchedulePlaceholderLibApplicationModule));
        return mapper.Map<WorkSchedulePlaceholderDto>((await _repository.GetUnpublishedWorkSchedules()).Single(p => p.Id == id));
    }

    [Fact]
    public async Task CreateAsync_stores_every_field_and_gives_it_back()
    {
        var placeholder = NewPlaceholder("Day shift");

        var created = await _appService.CreateAsync(placeholder);

        // Comparing serialized JSON checks every public property without relying on Equals on the
        // DTO.
        Assert.Equal(JsonSerializer.Serialize(placeholder), JsonSerializer.Serialize(created));
        Assert.Equal(JsonSerializer.Serialize(placeholder), JsonSerializer.Serialize(await StoredAsync(placeholder.Id)));
    }

    [Fact]
    public async Task UpdateAsync_replaces_the_placeholder_with_that_id_and_throws_for_an_unknown_id()
    {
        var placeholder = NewPlaceholder("Day shift");
        var other = await _appService.CreateAsync(NewPlaceholder("Night shift"));
        await _appService.CreateAsync(placeholder);
        // Changes the same object that was created, so the later comparison shows the update was
        // stored.
        placeholder.WorkScheduleName["en"].Name = "Late shift";
        placeholder.IsActive = false;

        await _appService.UpdateAsync(placeholder.Id, placeholder);

        Assert.Equal(JsonSerializer.Serialize(placeholder), JsonSerializer.Serialize(await StoredAsync(placeholder.Id)));
        // Shows that the update replaced only the row with the matching id.
        Assert.Equal("Night shift", (await StoredAsync(other.Id)).WorkScheduleName["en"].Name);
        await Assert.ThrowsAsync<ApplicationException>(() => _appService.UpdateAsync(Guid.NewGuid(), NewPlaceholder("Day shift")));
    }

    [Fact]
    public async Task UpdateAsPublished_is_true_for_a_stored_placeholder_and_false_for_an_unknown_id()
    {
        var placeholder = await _appService.CreateAsync(NewPlaceholder("Day shift"));

        Assert.True(await _appService.UpdateAsPublished(placeholder.Id));
        Assert.False(await _appService.UpdateAsPublished(Guid.NewGuid()));
    }

    [Fact]
    public async Task GetUnpublishedWorkSchedules_lists_only_the_current_tenants_unpublished_placeholders()
    {
        Guid tenant = Guid.NewGuid(), otherTenant = Guid.NewGuid();
        var names = new Dictionary<string, NameProperty> { ["en"] = new NameProperty { Name = "Day shift" } };
        // The same names dictionary is passed as both name arguments.
        WorkSchedulePlaceholderEntity NewEntity(Guid tenantId) => new(tenantId, Guid.NewGuid(), Guid.NewGuid(), names, names, "WS-01", true,
            new DateOnly(2026, 1, 1), new DateOnly(2026, 12, 31), WeekdaysEnum.Sunday, WeekdaysEnum.Monday, WeekdaysEnum.Friday,
            WorkScheduleTypeEnum.Fixed, false, TimeSpan.Zero, TimeSpan.Zero);
        var first = await _repository.CreateAsync(NewEntity(tenant));
        var second = await _repository.CreateAsync(NewEntity(tenant));
        var published = await _repository.CreateAsync(NewEntity(tenant));
        // Publishing the third entity removes it from the expected result.
        await _repository.UpdateAsPublished(published.Id);
        await _repository.CreateAsync(NewEntity(otherTenant));

        // Change returns a scope that restores the previous tenant when it is disposed, so only
        // the query inside it runs as this tenant.
        using (fixture.Services.GetRequiredService<ICurrentTenant>().Change(tenant))
        {
            var unpublished = await _repository.GetUnpublishedWorkSchedules();

            // Both sides are sorted, so the order the repository returns rows in does not matter.
            Assert.Equal(new[] { first.Id, second.Id }.Order(), unpublished.Select(p => p.Id).Order());
        }
    }
}

public class ModuleTests
{
    [Fact]
    public void A_host_of_the_contracts_module_gets_the_domain_shared_modules_options()
    {
        // Only the contracts module is added, so any options found below must come from the
        // modules it depends on.
        var services = new ServiceCollection().AddApplication<WorkSchedulePlaceholderLibApplicationContractsModule>().BuildServiceProvider();

        var resource = services.GetRequiredService<IOptions<AbpLocalizationOptions>>().Value.Resources[typeof(WorkSchedulePlaceholderLibResource)];
        // The library resource must have the validation resource as its only base.
        Assert.Equal([typeof(AbpValidationResource)], resource.BaseResourceTypes);
        Assert.Equal(typeof(WorkSchedulePlaceholderLibResource),
            services.GetRequiredService<IOptions<AbpExceptionLocalizationOptions>>().Value.ErrorCodeNamespaceMappings["ZENVELIX"]);
    }
}
