using System.Security.Claims;
using Autofac;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Cqrs.ReadConfirmation;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Scopes;
using Telbezo.Infrastructure.Notes;

namespace Telbezo.Tests;

/// <summary>
/// Subjects, engagements and notes of the api2 stand-in (demo tenant), hosted as Api2Tests hosts
/// it, read through 025's providers and scopes as the web programs read them.
/// </summary>
public class Api2SubjectsEngagementsTests
{
    private static readonly Uid Anna = Uid.Parse("7e1a0000-0000-4000-8000-0000000000e1");
    private static readonly Uid Maria = Uid.Parse("7e1a0000-0000-4000-8000-0000000000c1");
    private static readonly Guid Branch = Guid.Parse("7e1a0000-0000-4000-8000-00000000b000");

    /// <summary>
    /// 031 search (SubjectSearchComponent, Search) engages the client found; moved to tomorrow
    /// (removed and set again, as EngagementsViewModelBase does) it is on tomorrow's list of the
    /// employee (025 SubjectEngagementScopeFactory); sorted, in the team's list and among the
    /// clients of 027 ReportsOfMyClients.
    /// </summary>
    [Fact]
    public async Task A_client_found_by_name_is_engaged_and_moved_to_another_day()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        var found = Assert.Single(await client.QueryEx(new MySubjectSearchQuery { Name = "grub", SearchAll = true }));
        Assert.Equal((Maria, "Gruber Maria"), (found.Id, found.Value));
        Assert.Empty(await client.QueryEx(new MySubjectSearchQuery { Name = "", SearchAll = true }));

        var today = LocalDate.Today;
        var set = new SetSubjectEngagementCommand { ContextId = EngagementContexts.Hausbesuch, Date = today, EngagedAtSubjectId = Maria, SubjectId = Anna };
        Assert.True((await client.ExecuteAsync(set)).IsSuccess);
        set.Remove = true;
        Assert.True((await client.ExecuteAsync(set)).IsSuccess);
        set.Remove = false;
        set.Date = today.AddDays(1);
        Assert.True((await client.ExecuteAsync(set)).IsSuccess);

        var scope = await new SubjectEngagementScopeFactory(client, Factory(client), null!)
            .CreateForSubjectIds([Anna], today, today.AddDays(7), false, false, false, false, false, false);
        var day = Assert.Single(scope.Entries);
        Assert.Equal(today.AddDays(1), day.Date);
        Assert.Equal("Gruber Maria", Assert.Single(day.Entries).Name);

        // Sorted down (031 MyEngagements) by its id.
        var engagement = Assert.Single(await client.QueryEx(new GetSubjectEngagementsQuery { EngagedAtSubjectId = Maria }));
        Assert.True((await client.ExecuteAsync(new MoveSubjectEngagementCommand { Id = engagement.Id, Sort = 100 })).IsSuccess);
        var team = await client.QueryEx(new GetSubjectEngagementsOfSourceQuery { BranchId = Branch.ToUidEx(), DateFrom = today, DateTo = today.AddDays(1) });
        Assert.Equal((Anna, Maria, 100), (Assert.Single(team).SubjectId, team[0].EngagedAtSubjectId, team[0].Sort));
        var tours = await client.QueryEx(new GetSubjectToursQuery { Type = SubjectTourType.BySubjectEngagement, From = today.AddDays(-1), To = today.AddDays(7), SubjectIds = { Anna } });
        Assert.Equal([Maria], Assert.Single(tours).EngagedAtSubjectIds);
    }

    /// <summary>
    /// A note to the employee about her client is new in 025 NoteViewModelDataFiller (as 031
    /// Notes shows it) until the read confirmation NoteViewModelVisibilityChangedStrategy sends;
    /// filled again it is read. The client's header names: name, initials, birth date.
    /// </summary>
    [Fact]
    public async Task A_note_read_stays_read_and_the_client_has_name_initials_and_birth_date()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        // the demo note, valid from its day on: to Anna (@), tagging Maria (#)
        var noteId = Uid.Parse("7e1a0000-0000-4000-8000-0000000000f1");
        Assert.Equal(noteId, (await client.QueryOneEx(new GetMyNotesQuery { From = LocalDate.Today, To = LocalDate.Today.AddDays(1) }))!.Notes[0].Id);

        var first = new NoteViewModelBase(noteId);
        await Filler(client).Fill([first]);
        Assert.Equal((true, "AH", "#Gruber Maria"), (first.Data.IsNew, first.Data.Author, first.Data.Tagged));
        // shown (031 NoteComponent) with a comment of her own: marked read after 5 seconds, the
        // comment stays hers
        first.Data.Comments = [new NoteViewModelDataFiller.DataComment { Id = Uid.NewGuid(), Author = "AH", IsMine = true, Text = "erledigt" }];
        new NoteViewModelVisibilityChangedStrategy(client, new Signed()).OnIsVisibleChanged(first, true);
        for (var i = 0; i < 100 && first.Data.IsNew == true; i++) await Task.Delay(100);
        Assert.Equal((null, true), (first.Data.IsNew, Assert.Single(first.Data.Comments).IsMine));
        Assert.True((await client.ExecuteAsync(new SetReadConfirmationsCommand { SubjectTextIds = { noteId } })).IsSuccess);
        var again = new NoteViewModelBase(noteId);
        await Filler(client).Fill([again]);
        Assert.Equal((false, "AH"), (again.Data.IsNew, again.Data.ReadBy));

        var factory = Factory(client);
        Assert.Equal("Gruber Maria", await factory.OfName().GetAsync(Maria));
        Assert.Equal("MG", await factory.OfInitial().GetAsync(Maria));
        Assert.Equal(new LocalDate(1938, 3, 2), await factory.OfBirthdate().GetAsync(Maria));
    }

    private static NoteViewModelDataFiller Filler(ICmdQryEngine client) =>
        new(client, Factory(client), new Signed(), new NoteDay());

    /// <summary>The demo note's day (1 December 2026): a note counts as new for 14 days only.</summary>
    private sealed class NoteDay : ISystemClock
    {
        public DateTime LocalNow => new(2026, 12, 1, 9, 0, 0);
    }

    private sealed class Signed : IAuthenticationContext
    {
        public Task<ITelbezoPrincipal?> GetPrincipal() => Task.FromResult<ITelbezoPrincipal?>(new TelbezoClaimsPrincipalWrapper(
            new ClaimsPrincipal(new ClaimsIdentity([new Claim(TelbezoClaimsPrincipalWrapper.SubjectIdClaim, Anna.ToGuidString())], "test")), string.Empty));

        public Task<string> GetAccessToken() => Task.FromResult(string.Empty);

        public Task<DateTimeOffset?> GetAccessTokenExpiresAt() => Task.FromResult<DateTimeOffset?>(null);
    }

    /// <summary>The named providers and the factory, registered as 031 Program registers them.</summary>
    private static IInformationProviderFactory Factory(ICmdQryEngine engine)
    {
        var builder = new ContainerBuilder();
        builder.RegisterInstance(engine).As<ICmdQryEngine>();
        builder.RegisterType<SubjectNameProvider>().Named<IInformationProvider<string, Uid>>("name").InstancePerLifetimeScope();
        builder.RegisterType<SubjectInitialProvider>().Named<IInformationProvider<string, Uid>>("initial").InstancePerLifetimeScope();
        builder.RegisterType<SubjectBadgeProvider>().Named<IInformationProvider<string, Uid>>("badge").InstancePerLifetimeScope();
        builder.RegisterType<SubjectBirthDateProvider>().Named<IInformationProvider<LocalDate, Uid>>("birthdate").InstancePerLifetimeScope();
        var c = builder.Build().BeginLifetimeScope();
        return new InformationProviderFactory(n => c.ResolveNamed<IInformationProvider<string, Uid>>(n), null!, null!, null!,
            n => c.ResolveNamed<IInformationProvider<LocalDate, Uid>>(n));
    }

}
