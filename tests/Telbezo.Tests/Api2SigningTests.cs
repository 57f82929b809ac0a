using Microsoft.Extensions.Logging.Abstractions;
using Telbezo.Common.Interval;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Scopes;
using Telbezo.Data.Scopes.Care;
using Telbezo.Data.Settings;

namespace Telbezo.Tests;

/// <summary>
/// Signing, settings and standards through the programs' own scopes (025) against the api2
/// stand-in in process with the demo tenant (hosted as in Api2Tests).
/// </summary>
public class Api2SigningTests
{
    private static readonly Uid Client = Uid.Parse("7e1a0000-0000-4000-8000-0000000000c1");
    private static readonly Uid Employee = Uid.Parse("7e1a0000-0000-4000-8000-0000000000e1");

    [Fact]
    public async Task A_signed_plan_task_comes_back_as_the_days_token_of_the_signing_subject()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        var repository = new SigningSubjectRepository(client);
        var today = LocalDate.Today;

        var day = await repository.GetAsync(Client, DateRange.WholeDay(today), o => { o.PTasks = true; o.Tokens = true; });
        Assert.Equal(["Blutdruck messen", "Ganzkörperwäsche", "Hilfe beim Ankleiden"], day!.PTasks.Select(x => x.Definition.Keyword));
        Assert.Empty(day.Tokens);

        // Signed as the signing page's commit stores it (025 DocumentationUoW): a journal entry of the day.
        var task = day.PTasks.First(x => x.Definition.Keyword == "Ganzkörperwäsche");
        var je = new JournalEntry { Id = Data.Care.Signing.TToken.ToBaseId(Uid.NewGuid()), SubjectId = Client, Date = today.AddHours(8), OwnerId = Employee };
        je.CreateEntry(task, SignCode.Done, Cause.Planed, today.AddHours(8));
        Assert.True((await client.UpdateData(je)).IsSuccess);

        day = await repository.GetAsync(Client, DateRange.WholeDay(today), o => { o.PTasks = true; o.Tokens = true; });
        var token = Assert.Single(day!.Tokens);
        Assert.Equal((task.Id, SignCode.Done), (token.PTaskId, token.SignCode));
        Assert.Empty((await repository.GetAsync(Client, DateRange.WholeDay(today.AddDays(-1)), o => o.Tokens = true))!.Tokens);
    }

    /// <summary>
    /// DbSettingsProvider reads under the user's subject id but writes text values without one:
    /// both are the signed-in user's.
    /// </summary>
    [Fact]
    public async Task A_text_setting_is_kept_for_the_user_and_the_standards_are_named()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;

        await new DbSettingsProvider(client, Employee).SetSettings("tvr", TimingContext.Week);
        Assert.Equal(TimingContext.Week, await new DbSettingsProvider(client, Employee).GetValue("tvr"));
        Assert.Equal(string.Empty, await new DbSettingsProvider(client, Client).GetValue("tvr"));

        var titles = new StandardTaskTitleProvider(client);
        Assert.Equal(["Blutdruck messen", "Ganzkörperwäsche", "Hilfe beim Ankleiden", "Selbstversorgung eingeschränkt"],
            (await titles.GetAll()).Select(x => x.Value).Order());
    }

    /// <summary>
    /// The dossier as it stood at a time (027 /diff kind=dok: DocumentationListPackageProvider with a
    /// version date): what was written by then, a report note in the version entered last by then.
    /// </summary>
    [Fact]
    public async Task The_dossier_at_a_time_shows_the_documentation_written_by_then()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        var today = LocalDate.Today;
        var task = (await new SigningSubjectRepository(client).GetAsync(Client, DateRange.WholeDay(today), o => o.PTasks = true))!
            .PTasks.First(x => x.Definition.Keyword == "Ganzkörperwäsche");
        var je = new JournalEntry { Id = Data.Care.Signing.TToken.ToBaseId(Uid.NewGuid()), SubjectId = Client, Date = today, OwnerId = Employee };
        je.CreateEntry(task, SignCode.Done, Cause.Planed, today.AddHours(8));
        var note = new RNote { Id = Uid.NewGuid(), SubjectId = Client, OwnerId = Employee, From = today, To = today, Keyword = "Sturz", Text = "leicht verletzt" };
        Assert.True((await Store(9, note)).IsSuccess);
        note.Text = "Arzt verständigt";
        Assert.True((await Store(10, note, je)).IsSuccess);

        IInformationProvider<string, Uid> initials = new SubjectInitialProvider(client), textInitials = new SubjectTextInitialsProvider(client);
        var provider = new DocumentationListPackageProvider(client,
            new InformationProviderFactory(n => n == "initial" ? initials : textInitials, null!, null!, null!, null!), NullLogger<DocumentationListPackageProvider>.Instance);
        async Task<string[]> At(int hour) => (await provider.GetPackages(Client, DateRange.WholeDay(today), true, true, [], today.AddHours(hour)))
            .SelectMany(p => p.GetRNotes().Select(x => x.RNote.Text).Concat(p.GetTokens().SelectMany(x => x.Value).Select(x => x.Keyword.Trim()))).ToArray();
        Assert.Empty(await At(8));
        Assert.Equal(["leicht verletzt"], await At(9));
        Assert.Equal(["Arzt verständigt", "Ganzkörperwäsche"], await At(10));

        Task<ICmdResult> Store(int hour, params Telbezo.Data.DataObject.IDataObject[] objects) => client.ExecuteAsync(new DataObjectManipulationsTransactionCommand(
            objects.Select(x => DataObjectChangeCommand.Create(x)).Select(x => { x.Change.EntryAt = today.AddHours(hour); return x; }).ToArray()));
    }

    /// <summary>
    /// The plan as it stood at a date (027 /diff kind=pp: SubjectPlanComponent's TasksDataScope reads
    /// PTaskProvider): before the demo plan began (7 January 2025) there is none, so against today all
    /// of it is added; after it began it is today's, so only changes would show.
    /// </summary>
    [Fact]
    public async Task The_plan_before_it_began_is_empty_and_after_it_began_as_today()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        var provider = new PTaskProvider(client);
        async Task<string[]> At(LocalDate date) => (await provider.GetEntriesAsync(Client, date))
            .SelectMany(x => x.Tasks.Select(t => $"{x.Title}: {t.Definition.Keyword}")).Order().ToArray();

        Assert.Empty(await At(new LocalDate(2025, 1, 1)));
        Assert.Equal(3, (await At(LocalDate.Today)).Length);
        Assert.Equal(await At(LocalDate.Today), await At(new LocalDate(2025, 2, 1)));
    }
}
