// Stand-in for api2: the note, read confirmation and flag messages (cqrs/notes,
// cqrs/readconfirmation, cqrs/flags).
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Cqrs.ReadConfirmation;
using Telbezo.Data.Notes;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// Notes and their comments are the stored Note and NoteComment data objects (the author is
/// their subject). A note concerns the employees it addresses (@, SubjectAtFeed) and the clients
/// it tags (#, SubjectTaggedFeed); the user's notes are those he wrote, those addressed to him and
/// those tagging his clients (engaged at in the period or the <see cref="EngagementsEngine.OwnedDays"/>
/// days before). Read confirmations name the version read (<see cref="MarkStore"/>); flags are
/// named numbers per subject or subject text, a subject text "has" a flag whose number is not 0.
/// </summary>
public sealed class NotesEngine(TenantDbContext context) : Engine(context)
{
    private MarkStore Marks => new(Context.Connection);

    public override Task<ICmdResult> ExecuteAsync(ICmd cmd)
    {
        switch (cmd)
        {
            case SetReadConfirmationsCommand c:
                var user = Context.FindUser() ?? throw new InvalidOperationException("the user is no employee");
                var texts = c.SubjectTextIds.Count == 0 ? [] : Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetIds(c.SubjectTextIds).Build());
                foreach (var text in texts) Marks.Confirm(text.Id, text.CurrentNr, user);
                break;
            case SetSubjectFlagCommand c:
                Marks.SetSubjectFlag(c.SubjectId, c.Name, c.Value);
                break;
            case SetSubjectTextFlagCommand c:
                foreach (var flag in c.Flags) Marks.SetSubjectTextFlag(c.SubjectTextId, flag.Name, flag.Value);
                break;
            default:
                return base.ExecuteAsync(cmd);
        }

        return Task.FromResult<ICmdResult>(CommandResult.CreateSuccess());
    }

    public override Task<IQueryResult> QueryAsync(IQuery query) => Task.FromResult<IQueryResult>(query switch
    {
        GetMyNotesQuery q => Answer([MyNotes(q)], GetMyNotesResult.Descriptor),
        GetTagedNotesQuery q => Answer(Concerning(q.From, q.To, q.SubjectIds, x => x.SubjectTaggedFeed, SubjectAttribute.Client), GetNotesQueryResult.Descriptor),
        GetAtNotesQuery q => Answer(Concerning(q.From, q.To, q.SubjectIds, x => x.SubjectAtFeed, SubjectAttribute.Employee), GetNotesQueryResult.Descriptor),
        GetNoteCommentsQuery q => Answer(Context.Current<NoteComment>(null).Select(x => x.Value)
            .Where(x => q.NoteIds.Contains(x.NoteId)).OrderBy(x => x.Date), NoteComment.Descriptor),
        GetReadConfirmationsQuery q => Answer(Marks.Confirmations(q.SubjectTextIds, q.CheckIsMine ? Context.FindUser() ?? Uid.Empty : null),
            GetReadConfirmationsResult.Descriptor),
        IsFlagSetForSubject q => Answer(IsSet(q), IdWithBool.Descriptor),
        FindSubjectTextsWithFlag2 q => Answer(WithFlag(Marks.SubjectTextFlagsOfSubjects(q.Flag, q.SubjectIds)), IdWithNumber.Descriptor),
        FindSubjectTextsWithFlag3 q => Answer(WithFlag(Marks.SubjectTextFlags(q.Flag, q.SubjectTextIds)), IdWithNumber.Descriptor),
        _ => MessageContainer.CreateError("No engine"),
    });

    /// <summary>
    /// The notes valid in the period (from..to of the note; no end: from its date on).
    /// </summary>
    private Note[] Notes(LocalDate? from, LocalDate? to) =>
        Context.Current<Note>(null).Select(x => x.Value)
            .Where(x => x.From != null && (to == null || x.From <= to) && (from == null || x.To == null || x.To >= from))
            .ToArray();

    private static GetNotesQueryResult Row(Note note, Uid subjectId, SubjectAttribute attribute) => new()
    {
        Date = note.From,
        Id = note.Id,
        SubjectId = subjectId,
        EntryById = note.SubjectId,
        SubjectAttribute = attribute,
        To = note.To,
    };

    /// <summary>
    /// One row a note and subject of the feed that is one of the subjects.
    /// </summary>
    private IEnumerable<GetNotesQueryResult> Concerning(LocalDate? from, LocalDate? to, ICollection<Uid> subjectIds,
        Func<Note, IEnumerable<Uid>> feed, SubjectAttribute attribute) =>
        Notes(from, to).SelectMany(n => feed(n).Where(subjectIds.Contains).Distinct().Select(s => Row(n, s, attribute)));

    private GetMyNotesResult MyNotes(GetMyNotesQuery q)
    {
        var result = new GetMyNotesResult();
        var me = Context.FindUser();
        if (me == null) return result;
        var clients = new EngagementStore(Context.Connection).Find(q.From?.AddDays(-EngagementsEngine.OwnedDays), q.To, [me], null)
            .Select(x => x.EngagedAtSubjectId).ToHashSet();
        foreach (var note in Notes(q.From, q.To))
        {
            if (note.SubjectId == me) result.Notes.Add(Row(note, me, SubjectAttribute.Undefined));
            if (note.SubjectAtFeed.Contains(me)) result.Notes.Add(Row(note, me, SubjectAttribute.Employee));
            result.Notes.AddRange(note.SubjectTaggedFeed.Where(clients.Contains).Distinct().Select(x => Row(note, x, SubjectAttribute.Client)));
        }

        result.Flags.AddRange(Marks.SubjectTextFlags(result.Notes.Select(x => x.Id))
            .Select(x => new NoteFlags { SubjectTextId = x.SubjectTextId, Flag = x.Name, Value = x.Value }));
        return result;
    }

    /// <summary>
    /// Each subject asked for, whether its flag is set (not 0).
    /// </summary>
    private IEnumerable<IdWithBool> IsSet(IsFlagSetForSubject q)
    {
        var flags = Marks.SubjectFlags(q.Flag, q.SubjectIds);
        return q.SubjectIds.Distinct().Select(x => new IdWithBool(x, flags.GetValueOrDefault(x) != 0));
    }

    private static IEnumerable<IdWithNumber> WithFlag(Dictionary<Uid, int> flags) =>
        flags.Where(x => x.Value != 0).Select(x => new IdWithNumber(x.Key, x.Value));
}
