/*
 * Drives DocumentationUoW.ProcessMessages against an in-memory Uow and checks the journal entries,
 * tokens and postponed plans that signing messages leave in it. Uow records what is added and
 * removed, and serves stored objects back through Repo. The remaining tests check sub-branch ids
 * from Branch.Clean and GetAllBranchIDs, how PlanTaskDefinitionEditEntry2 reads a timing, and
 * FormLocatorsContainer lookups by form type number and name. Each test builds its own Uow. Only
 * the static Monday, Subject and Signer are shared across tests.
 */
using Google.Protobuf;
using Microsoft.Extensions.Logging.Abstractions;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.DM;
using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Ratings;
using Telbezo.Data.Org;
using Telbezo.Data.Read;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Tests;

/// <summary>
/// What signing writes (DocumentationUoW: messages to journal entries), the sub-branch codes of a
/// branch, a task definition's timing as edited, and the forms found by their type number.
/// </summary>
public class CareScopesTests
{
    /// <summary>
    /// Same date as Clock.LocalNow, so the schedules in the messages and the system clock agree on
    /// the day.
    /// </summary>
    static readonly LocalDate Monday = new(2024, 3, 4);
    /// <summary>
    /// Random per run but fixed for the class; Signer is the id the Uow's SignedIn context reports,
    /// which the signing test expects as the journal entry's owner.
    /// </summary>
    static readonly Uid Subject = Uid.NewGuid();
    static readonly Uid Signer = Uid.NewGuid();

    sealed class Clock : ISystemClock
    {
        /// <summary>
        /// The system time is fixed at 9:00 on Monday.
        /// </summary>
        public DateTime LocalNow => new(2024, 3, 4, 9, 0, 0);
    }

    /// <summary>
    /// Serves only lookup by id, from the Uow's Stored dictionary. A missing id, or an object that
    /// is not a T, gives default. Every other lookup throws NotSupportedException, so a test fails
    /// if the code under test takes that path.
    /// </summary>
    sealed class Repo<T>(Dictionary<Uid, IDataObject> stored) : IDataObjectRepository<T>
    {
        public Task<T> GetDataObjectById(Uid id) => Task.FromResult(stored.TryGetValue(id, out var o) && o is T t ? t : default!);
        public Task<T[]> GetDataObjectsById(IEnumerable<Uid> ids) => throw new NotSupportedException();
        public Task<T> GetDataObject(Uid subjectId) => throw new NotSupportedException();
        public Task<T[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null!, LocalDate to = null!) => throw new NotSupportedException();
        public Task<T[]> GetDataObjects(Uid subjectId = null!, LocalDate from = null!, LocalDate to = null!) => throw new NotSupportedException();
    }

    /// <summary>
    /// Acts as the manager, the unit of work and the edit context at once: GetUoW and DoE return
    /// itself. AddEntity and RemoveEntity only record into Added and Removed, and both CommitAsync
    /// overloads succeed without doing anything, so the tests read the writes from these lists.
    /// </summary>
    sealed class Uow : IUnitOfWorkManager, IUnitOfWork, IDataObjectEditContext
    {
        /// <summary>
        /// Objects taken from Stored and changed in place are not recorded here; the tests check
        /// those objects directly.
        /// </summary>
        public readonly List<IDataObject> Added = [], Removed = [];
        public readonly Dictionary<Uid, IDataObject> Stored = [];
        public IDataObjectAccess DoA => null!;
        public ICmdQryEngine CmdQryEngine => null!;
        public IUnitOfWork GetUoW() => this;
        /// <summary>
        /// Signs in as Signer, the owner the signing test expects on the journal entry.
        /// </summary>
        public IAuthenticationContext AuthContext { get; } = new SignedIn(Signer.ToGuidEx2());
        public IDataObjectEditContext DoE => this;
        public ISubjectFactory ClientFactory => null!;
        public ISubjectFactory EmployeeFactory => null!;
        public Task<CommandResult> CommitAsync() => Task.FromResult(new CommandResult());
        public Task<CommandResult> CommitAsync(Uid[] id) => CommitAsync();
        public void Clear() { }
        /// <summary>
        /// Looks at Added only; removals do not count as changes.
        /// </summary>
        public bool HasChanges() => Added.Count > 0;
        public void Rollback() { }
        public void RemoveEntity(IDataObject root) => Removed.Add(root);
        public void AddEntity(IDataObject entity) => Added.Add(entity);
        /// <summary>
        /// Each call returns a new Repo over the same Stored dictionary, so whatever a test stores
        /// is visible to every repository type, filtered by T.
        /// </summary>
        public IDataObjectRepository<T> GetDataObjectRepository<T>() where T : IDataObject => new Repo<T>(Stored);
        public EntityState GetEntityState(Uid id) => default;
    }

    /// <summary>
    /// Builds the DocumentationUoW under test over the given Uow, with the fixed Clock, a fresh
    /// TimingContextProvider and a NullLogger; the third argument is null.
    /// </summary>
    static DocumentationUoW Documentation(Uow uow) =>
        new(uow, new Clock(), null!, new TimingContextProvider(), NullLogger<DocumentationUoW>.Instance);

    /// <summary>
    /// A daily ("täglich") PTask for Subject on Monday, with number nr of plan planId; its id comes
    /// from PlanTasks.GetTaskGUID(planId, nr).
    /// </summary>
    static PTask PlanTask(Uid planId, int nr, string keyword) =>
        new(PlanTasks.GetTaskGUID(planId, nr), Subject, new PlanTaskDefinition { Id = nr, Keyword = keyword, Interval = "täglich" }, Monday, null);

    [Fact]
    public async Task SignOffsOfOneDayGoIntoOneJournalEntryOfTheSigner()
    {
        var uow = new Uow();
        // Both tasks belong to this one plan, whose id is made a base id with PlanTasks.ToBaseID.
        var plan = PlanTasks.ToBaseID(Uid.NewGuid());
        var wash = PlanTask(plan, 1, "Waschen");
        var dress = PlanTask(plan, 2, "Ankleiden");

        // Two messages for the same subject and day: a Done with a data collection and a note, and
        // a NotRequired. Both should end up in one entry.
        await Documentation(uow).ProcessMessages([
            new SigningMessageSetDone { Schedule = SigningSchedule.Create(wash, Monday.AddHours(8), null), SignCode = SignCode.Done,
                DataCollection = new Dictionary<string, string> { ["T"] = "10" }, Note = "gut" },
            new SigningMessageSetNotDone { Schedule = SigningSchedule.Create(dress, Monday.AddHours(9), null), SignCode = SignCode.NotRequired },
        ]);

        // Assert.Single: the two signings share one journal entry rather than getting one each.
        var jet = Assert.IsType<JournalEntry>(Assert.Single(uow.Added));
        Assert.Equal((Subject, Signer, Monday), (jet.SubjectId, jet.OwnerId, jet.Date));
        // Tokens keep the order of the messages and carry each task's id and keyword.
        Assert.Equal([(SignCode.Done, wash.Id, "Waschen"), (SignCode.NotRequired, dress.Id, "Ankleiden")],
            jet.Tokens.Select(x => (x.SignCode, x.PTaskId, x.Keyword)));
        Assert.Equal("10", jet.Tokens[0].DataCollection["T"]);
        // The token's scheduled start is the 8:00 given to SigningSchedule.Create.
        Assert.Equal(Monday.AddHours(8), jet.Tokens[0].ScheduledStart);
        // the journal entry's id is a base id, so its tokens get ids that lead back to it
        Assert.Equal(jet.Id, TToken.ToBaseId(TToken.GetTokenId(jet.Id, jet.Tokens[1].Id)));
    }

    [Fact]
    public async Task PostponingSignsPostponeAndPlansTheTaskOnTheNewDay()
    {
        var uow = new Uow();
        var wash = PlanTask(PlanTasks.ToBaseID(Uid.NewGuid()), 1, "Waschen");

        await Documentation(uow).ProcessMessages([
            new SigningMessagePostpone { Schedule = SigningSchedule.Create(wash, Monday.AddHours(8), null), DiffDays = 2 },
        ]);

        // Postponing adds two objects, a journal entry and a new plan, so each is picked out by
        // its type.
        var jet = uow.Added.OfType<JournalEntry>().Single();
        var postponed = uow.Added.OfType<PlanTasks>().Single();
        Assert.Equal(SignCode.Postpone, jet.Tokens.Single().SignCode);
        // DiffDays 2 from Monday gives a plan starting Wednesday (Monday.AddDays(2)).
        Assert.Equal(Monday.AddDays(2), postponed.From);
        // The link goes both ways: the new plan's PostponedFrom names the journal entry, and the
        // entry lists the new plan.
        Assert.Equal(jet.Id, postponed.PostponedFrom);
        Assert.Equal([postponed.Id], jet.PostponedPlanTasks);
    }

    [Fact]
    public async Task RevokingAPostponementStrikesItsTokenAndDropsThePostponedPlan()
    {
        var uow = new Uow();
        var wash = PlanTask(PlanTasks.ToBaseID(Uid.NewGuid()), 1, "Waschen");
        // Sets up what a postponement leaves behind: a stored entry with a Postpone token, plus a
        // stored plan named in PostponedPlanTasks.
        var jet = new JournalEntry { Id = TToken.ToBaseId(Uid.NewGuid()), SubjectId = Subject, Date = Monday, OwnerId = Signer };
        jet.CreateEntry(wash, SignCode.Postpone, Cause.Planed, Monday);
        var postponedPlan = new PlanTasks { Id = PlanTasks.ToBaseID(Uid.NewGuid()), SubjectId = Subject };
        jet.PostponedPlanTasks.Add(postponedPlan.Id);
        uow.Stored[jet.Id] = jet;
        uow.Stored[postponedPlan.Id] = postponedPlan;

        // The token id is built from jet.Id and 1; the assertions expect it to reach the token
        // that CreateEntry added.
        var token = new TToken { Id = TToken.GetTokenId(jet.Id, 1), SubjectId = Subject, ScheduledFor = Monday, SignCode = SignCode.Postpone };
        var schedule = SigningSchedule.Create(wash, token);
        // PostponedTo names a task of the stored postponed plan, through which the revoke reaches
        // that plan.
        schedule.PostponedTo = SigningSchedule.Create(PlanTask(postponedPlan.Id, 1, "Waschen"), Monday.AddDays(1), null);

        await Documentation(uow).ProcessMessages([new SigningMessageRevoke { Schedule = schedule }]);

        // The token stays in the entry, only marked deleted. The plan link is cleared and the
        // stored plan object itself goes to RemoveEntity.
        Assert.True(jet.Tokens.Single().Deleted);
        Assert.Empty(jet.PostponedPlanTasks);
        Assert.Same(postponedPlan, Assert.Single(uow.Removed));
        Assert.Empty(uow.Added);
    }

    [Fact]
    public async Task EditingKeepsTheOldTokenAsDeletedAndAUnknownTokenChangesNothing()
    {
        var uow = new Uow();
        var wash = PlanTask(PlanTasks.ToBaseID(Uid.NewGuid()), 1, "Waschen");
        var jet = new JournalEntry { Id = TToken.ToBaseId(Uid.NewGuid()), SubjectId = Subject, Date = Monday, OwnerId = Signer };
        // The existing token has the note "alt" before the edit.
        jet.CreateEntry(wash, SignCode.Done, Cause.Planed, Monday, note: "alt");
        uow.Stored[jet.Id] = jet;
        // A Done token with number 1 under the given journal id. With an unknown journal id,
        // nothing in Stored matches it.
        TToken Token(Uid journalId) => new() { Id = TToken.GetTokenId(journalId, 1), SubjectId = Subject, ScheduledFor = Monday, SignCode = SignCode.Done };

        await Documentation(uow).ProcessMessages([
            new SigningMessageEditNote { Schedule = SigningSchedule.Create(wash, Token(jet.Id)), Note = "neu", DataCollection = new Dictionary<string, string>() },
            new SigningMessageRevoke { Schedule = SigningSchedule.Create(wash, Token(TToken.ToBaseId(Uid.NewGuid()))) },
        ]);

        // The old token is kept first, marked deleted; its replacement with the new note follows
        // it.
        Assert.Equal([(true, "alt"), (false, "neu")], jet.Tokens.Select(x => (x.Deleted, x.Note)));
        // Neither the edit nor the revoke of the unknown token adds or removes any object.
        Assert.Empty(uow.Added);
        Assert.Empty(uow.Removed);
    }

    [Fact]
    public void SubBranchCodesGiveTheTwoNumbersOfTheBranchIds()
    {
        // The children are added out of code order: 3 first, then 2.1.
        var branch = new Branch { Id = Uid.NewGuid(), SubjectId = Guid.NewGuid().GetBranchBaseId().ToUidEx(), Name = "Nord" };
        branch.Children.Add(new BranchEntry { Code = 3, Name = "Land" });
        branch.Children.Add(new BranchEntry { Code = 2.1f, Name = "Stadt" });

        // After Clean, the children are in ascending code order: Stadt (2.1) before Land (3).
        branch.Clean();
        // Keeps the last two bytes of each id as given by ToGuidEx2().ToByteArray().
        var ids = branch.GetAllBranchIDs().Select(x => x.ToGuidEx2().ToByteArray()[14..]).ToArray();

        Assert.Equal(["Stadt", "Land"], branch.Children.Select(x => x.Name));
        // The branch itself gives [0, 0], code 2.1 gives [2, 1] and code 3 gives [3, 0]: the two
        // parts of each code sit in these two bytes.
        Assert.Equal([[0, 0], [2, 1], [3, 0]], ids);
    }

    [Fact]
    public void AnUnreadableTimingIsBlankedAndKeptAsANoteLine()
    {
        // "wenn möglich" is not read as a timing, so Timing becomes empty. The text is appended to
        // the note "Seife" as the line "- wenn möglich", after Environment.NewLine.
        var entry = new PlanTaskDefinitionEditEntry2(new PlanTaskDefinition { Keyword = "Waschen", Timing = "wenn möglich", Note = "Seife" }, null!);

        Assert.Equal(("", "Seife" + Environment.NewLine + "- wenn möglich"), (entry.Timing, entry.Note));
    }

    [Fact]
    public async Task FormsAreFoundByTheirTypeNumberAndName()
    {
        // A shared Instance; the test only reads from it.
        var flc = FormLocatorsContainer.Instance;
        var braden = new Braden { Version = 3 };
        // The form travels as its type number plus its protobuf bytes.
        var container = new FormContainer { Type = Braden.FormType, Data = braden.ToByteString() };

        // Create picks the form by the container's Type and parses Data back, giving a form equal
        // to braden and a BradenViewModel.
        var (vm, form) = await flc.Create(FormContext.Start, container);

        Assert.Equal(braden, form);
        Assert.IsType<BradenViewModel>(vm);
        Assert.IsType<BradenFactory>(flc.CreateFactory(Braden.FormType));
        // The lower-case name "braden" finds the type number.
        Assert.Equal(Braden.FormType, flc.FormTypeLocator.Locate("braden"));
        // An unknown type number gives no data, and an unknown name gives 0.
        Assert.Null(flc.CreateData(new FormContainer { Type = 999 }));
        Assert.Equal(0, flc.FormTypeLocator.Locate("Unbekannt"));
    }
}
