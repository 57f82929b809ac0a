// Stand-in for api2: the signing and documentation messages (cqrs/care, 027's summaries).
using Telbezo.Common.Interval;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Summaries;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Read;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// GetSigningSubjectQuery: per asked subject the signing data of the options' days, filled by
/// Telbezo.Common's SigningSubjectFillStrategy from the stored plans, plan reasons, journal
/// entries, report notes and absences (read through this store's own data-object messages).
/// GetAspEntryQuery: the entry of the Asp list Telbezo.Common ships. OnDemandLastSignedQuery:
/// the "bei Bedarf" tasks of a branch's clients and the journal entries that signed them in the
/// last five weeks. The signing data is read anew each time: there is no cache to clear, and the
/// crash test fails as asked.
/// </summary>
public sealed class SigningEngine(TenantDbContext context) : Engine(context)
{
    private static readonly Lazy<AspListe> Asp = new(() =>
        AspListe.Load(typeof(AspListe).Assembly.GetManifestResourceStream("Telbezo.Data.AspListe.asp.zip")!));

    public override Task<ICmdResult> ExecuteAsync(ICmd cmd) => cmd switch
    {
        ClearSigningSubjectCacheCommand => Task.FromResult<ICmdResult>(CommandResult.CreateSuccess()),
        _ => base.ExecuteAsync(cmd),
    };

    public override async Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        GetSigningSubjectQuery q => q.PackOne(await SigningSubjects(q)),
        GetSigningSubjectCrashTestQuery => throw new InvalidOperationException("GetSigningSubjectCrashTestQuery: crashed on purpose"),
        GetAspEntryQuery q => Answer(Asp.Value.Entries.Where(x => x.Code == q.Code).Take(1), AspEntry.Descriptor),
        OnDemandLastSignedQuery q => q.PackOne(OnDemand(q)),
        _ => await base.QueryAsync(query),
    };

    private async Task<GetSigningSubjectResponse> SigningSubjects(GetSigningSubjectQuery q)
    {
        var options = q.Options ?? throw new InvalidOperationException("GetSigningSubjectQuery without options");
        var engine = new CQEngineFactoryEngine(Context, new EngineFactory());
        var fill = new SigningSubjectFillStrategy(new SigningSubjectDaoReadStragegy(new DataObjectAccess(engine), engine), new SubjectInitialProvider(engine));
        var ids = q.SubjectIds.Count > 0 ? q.SubjectIds.ToArray() : options.SubjectId is { } one ? [one] : [];
        var response = new GetSigningSubjectResponse();
        foreach (var id in ids)
        {
            var forSubject = options.Clone();
            forSubject.SubjectId = id;
            // Whole days, as 025 SigningSubject.Trim cuts them: the day view asks from its first
            // period on, and a token of the day's journal entry is dated at its midnight.
            forSubject.From = options.From?.Date;
            forSubject.To = options.To?.DayEndDate();
            response.SigningSubjects.Add(await fill.FillSigningSchedules(forSubject));
        }

        return response;
    }

    private OnDemandLastSignedResult OnDemand(OnDemandLastSignedQuery q)
    {
        var store = Context.SubjectTexts;
        var clients = ClientsOf(q.BranchId);
        var result = new OnDemandLastSignedResult();
        if (clients.Length == 0) return result;

        var today = LocalDate.Today;
        var plans = store.Find(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<PlanTasks>().SetSubjectIds(clients).SetPeriod(today, today.DayEndDate()).Build());
        foreach (var plan in plans)
        {
            var tasks = plan.GetReadOnlyDataObject<PlanTasks>(today) ?? plan.GetReadOnlyDataObject<PlanTasks>();
            foreach (var task in tasks.Tasks.Where(x => IntervalIncrementorFactory.OnDemandPattern.IsMatch(x.Interval ?? string.Empty)))
                result.PTasks.Add(new OnDemandPTask { SubjectId = plan.SubjectId, SubjectTextId = plan.Id, StandardTaskId = task.StandardTaskId });
        }

        var standards = result.PTasks.Select(x => x.StandardTaskId).Where(x => x != null).ToHashSet();
        var journals = store.Find(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<JournalEntry>().SetSubjectIds(clients)
            .SetPeriod(today.AddDays(-35), today.DayEndDate()).Build());
        result.Journals.AddRange(journals
            .SelectMany(x => new TTokenBuilder(x.GetReadOnlyDataObject<JournalEntry>()).GetTaskToken())
            .Where(x => !x.Deleted && x.SignCode == SignCode.Done && x.StandardTaskId != null && standards.Contains(x.StandardTaskId))
            .Select(x => new OnDemandJournal { SubjectId = x.SubjectId, StandardTaskId = x.StandardTaskId, Date = x.Date }));
        return result;
    }

    /// <summary>
    /// The clients (BranchAttribute entry of attribute client) of the branch; of every branch
    /// when none is given.
    /// </summary>
    private Uid[] ClientsOf(Uid? branchId) => Context.SubjectTexts
        .Find(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<BranchAttribute>().Build())
        .Where(x => x.GetReadOnlyDataObject<BranchAttribute>()?.Entries.Any(e =>
            e.Attribute == (int)SubjectAttribute.Client && (branchId.IsNullOrEmpty() || e.BranchId == branchId)) == true)
        .Select(x => x.SubjectId).Distinct().ToArray();
}
