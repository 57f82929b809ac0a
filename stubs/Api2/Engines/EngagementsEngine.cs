// Stand-in for api2: the engagement messages (cqrs/engagements, cqrs/care).
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.DataObject.Withs;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// Engagements are stored per employee, client, day, context, timing and span
/// (<see cref="EngagementStore"/>). A source names clients: those of a branch (a client branch
/// entry in it or a sub-branch), the members of a group, or the ones an employee was engaged at
/// (from <see cref="OwnedDays"/> days before the period to its end). Tours are an employee's
/// engaged clients per day; the date info is the service codes (Lp) of the journal entries.
/// </summary>
public sealed class EngagementsEngine(TenantDbContext context) : Engine(context)
{
    /// <summary>
    /// How far back the clients an employee was engaged at count as "own" (the engagement
    /// settings' earliest date, 025 EngagementsSettingsViewModelBase.MinDateDays).
    /// </summary>
    public const int OwnedDays = 30;

    private EngagementStore Store => new(Context.Connection);

    public override Task<ICmdResult> ExecuteAsync(ICmd cmd)
    {
        switch (cmd)
        {
            case SetSubjectEngagementCommand c:
                Store.Set(c, Context.FindUser());
                return Task.FromResult<ICmdResult>(CommandResult.CreateSuccess());
            case MoveSubjectEngagementCommand c:
                return Task.FromResult<ICmdResult>(Store.Move(c) > 0 ? CommandResult.CreateSuccess() : CommandResult.CreateError("no such engagement"));
            default:
                return base.ExecuteAsync(cmd);
        }
    }

    public override Task<IQueryResult> QueryAsync(IQuery query) => Task.FromResult<IQueryResult>(query switch
    {
        GetSubjectEngagementsOfSourceQuery q => Answer(q.SourceIdCase == GetSubjectEngagementsOfSourceQuery.SourceIdOneofCase.OfSubjectId
            ? Store.Find(q.DateFrom, q.DateTo, [q.OfSubjectId], null, q.ContextId)
            : Store.Find(q.DateFrom, q.DateTo, null, Clients(q.GroupId, q.BranchId, q.OwnedBySubjectId, q.DateFrom, q.DateTo), q.ContextId),
            SubjectEngagement.Descriptor),
        GetSubjectEngagementsQuery q => Answer(Store.Find(q.DateFrom, q.DateTo, q.SubjectId.IsNullOrEmpty() ? null : [q.SubjectId],
            [q.EngagedAtSubjectId], q.ContextId), SubjectEngagement.Descriptor),
        GetEngagementsSubjectIdsQuery q => Answer(Clients(q.GroupId, q.BranchId, q.OwnedBySubjectId, q.From, q.To) ?? [], Uid.Descriptor),
        GetSubjectToursQuery q => Answer(Tours(q), GetSubjectToursResult.Descriptor),
        GetSubjectDateInfoQuery q => Answer(DateInfos(q), GetSubjectDateInfoQueryResult.Descriptor),
        _ => MessageContainer.CreateError("No engine"),
    });

    /// <summary>
    /// The clients of the source given (null when none is).
    /// </summary>
    private Uid[]? Clients(Uid? groupId, Uid? branchId, Uid? ownedBySubjectId, LocalDate? from, LocalDate? to)
    {
        if (groupId != null) return Context.InGroup(groupId, from, to);
        if (branchId != null) return Context.InBranch(branchId.ToGuid(), (long)SubjectAttribute.Client);
        if (ownedBySubjectId != null)
            return Store.Find(from?.AddDays(-OwnedDays), to, [ownedBySubjectId], null).Select(x => x.EngagedAtSubjectId).Distinct().ToArray();
        return null;
    }

    /// <summary>
    /// Per employee (all when none is named) and day, the clients engaged at in their order and
    /// the notes of those engagements.
    /// </summary>
    private IEnumerable<GetSubjectToursResult> Tours(GetSubjectToursQuery q) =>
        Store.Find(q.From, q.To, q.SubjectIds.Count == 0 ? null : q.SubjectIds, null)
            .GroupBy(x => (x.SubjectId, x.Date.DateValue))
            .Select(x => new GetSubjectToursResult
            {
                Date = new LocalDate { DateValue = x.Key.DateValue },
                SubjectId = x.Key.SubjectId,
                Type = q.Type,
                EngagedAtSubjectIds = { x.Select(e => e.EngagedAtSubjectId).Distinct() },
                Notes = { x.Where(e => !string.IsNullOrEmpty(e.Note)).Select(e => new GetSubjectToursResultNote { SubjectId = e.EngagedAtSubjectId, Note = e.Note }) },
            });

    /// <summary>
    /// Per client and day of the period, the service codes (data entries Lp) its journal entries
    /// hold, joined.
    /// </summary>
    private IEnumerable<GetSubjectDateInfoQueryResult> DateInfos(GetSubjectDateInfoQuery q) =>
        Context.Current<JournalEntry>(q.SubjectIds)
            .SelectMany(x => x.Value.GetData().OfType<DataInPeriodOfOwner>()
                .Where(e => e.Code == DataEntryCodes.Lp && !string.IsNullOrEmpty(e.Value))
                .Where(e => (q.From == null || e.From.Date >= q.From.Date) && (q.To == null || e.From.Date <= q.To.Date))
                .Select(e => (x.Value.SubjectId, e.From.DateValue, e.Value)))
            .GroupBy(x => (x.SubjectId, x.DateValue))
            .Select(x => new GetSubjectDateInfoQueryResult
            {
                SubjectId = x.Key.SubjectId,
                Date = new LocalDate { DateValue = x.Key.DateValue },
                Info = string.Join(", ", x.Select(e => e.Value)),
            });
}
