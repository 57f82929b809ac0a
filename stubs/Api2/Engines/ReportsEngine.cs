// Stand-in for api2: the report messages (cqrs/rnotes, cqrs/lvreports).
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Data.Cqrs.RNotes;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.LVCode.HKP;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// RNotesBySubjectIdQuery: per asked subject one container of its stored report notes of the
/// period (with one of the labels, when labels are given), with the pinned ones (the subject
/// text flag PinnedRNote) and the long notes of its signed tasks (a token note of 50 or more
/// characters, as a report note without id, as 025 SigningDataScope shows them) when asked.
/// LvReportQuery: the service codes (LP, BP, BT of the data collections, as
/// JournalEntry.GetData reads them) signed in the journal entries of the period, with their
/// points (LVCodeAnalyser); of the owner's entries when one is given.
/// </summary>
public sealed class ReportsEngine(TenantDbContext context) : Engine(context)
{
    public override async Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        RNotesBySubjectIdQuery q => Answer(await RNotes(q), MessageContainer.Descriptor),
        LvReportQuery q => Answer(LvReport(q), LvReportEntry.Descriptor),
        _ => await base.QueryAsync(query),
    };

    private async Task<MessageContainer[]> RNotes(RNotesBySubjectIdQuery q)
    {
        var subjects = q.SelectionCase == RNotesBySubjectIdQuery.SelectionOneofCase.SubjectId
            ? [q.SubjectId]
            : q.SubjectIds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(Uid.Parse).ToArray();
        var from = q.From ?? LocalDate.MinDate;
        var to = q.To ?? LocalDate.MaxDate;
        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<RNote>().SetPeriod(from, to);
        if (!string.IsNullOrEmpty(q.Labels)) where.SetLabels(q.Labels);

        var engine = new CQEngineFactoryEngine(Context, new EngineFactory());
        var result = new List<MessageContainer>();
        foreach (var subject in subjects)
        {
            var notes = Latest<RNote>(Context.SubjectTexts.Find(where.SetSubjectId(subject).Build())).ToList();
            if (q.IncludePinned)
            {
                var pinned = (await engine.QueryEx(FindSubjectTextsWithFlag2.Create(SubjectTextFlagNames.PinnedRNote, subject)))
                    .Select(x => x.Id).Except(notes.Select(x => x.Id)).ToArray();
                if (pinned.Length > 0)
                    notes.AddRange(Latest<RNote>(Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder()
                        .SetDataObjectInfo<RNote>().SetIds(pinned).Build())));
            }

            if (q.IncludeLongNotes) notes.AddRange(LongNotes(subject, from, to));
            result.Add(MessageContainer.Pack(notes.OrderBy(x => x.From)));
        }

        return result.ToArray();
    }

    private IEnumerable<RNote> LongNotes(Uid subject, LocalDate from, LocalDate to)
    {
        var formatter = new DataCollectionOfToken2StringFormater();
        return Latest<JournalEntry>(Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder()
                .SetDataObjectInfo<JournalEntry>().SetSubjectId(subject).SetPeriod(from, to).Build()))
            .SelectMany(x => new TTokenBuilder(x).GetTaskToken())
            .Where(x => !x.Deleted && x.Note?.Length >= JournalEntry.NoteLengthTreshold)
            .Select(x => new RNote
            {
                Id = Uid.Empty,
                OwnerId = x.OwnerId,
                SubjectId = x.SubjectId,
                Keyword = x.Keyword,
                Text = x.DataCollection.Count == 0 ? x.Note : formatter.Resolve(x) + Environment.NewLine + Environment.NewLine + x.Note,
                From = x.Date,
                To = x.Date,
            });
    }

    private IEnumerable<LvReportEntry> LvReport(LvReportQuery q)
    {
        if (!string.IsNullOrEmpty(q.FilterLabel) || !string.IsNullOrEmpty(q.FilterDataPointCode))
            throw new NotSupportedException("api2 stand-in: LvReportQuery filters by label or data point");

        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<JournalEntry>()
            .SetPeriod(q.From ?? LocalDate.MinDate, q.To ?? LocalDate.MaxDate);
        if (!q.OwnerId.IsNullOrEmpty()) where.SetOwnerId(q.OwnerId);
        var analyser = new LVCodeAnalyser();
        foreach (var je in Latest<JournalEntry>(Context.SubjectTexts.Find(where.Build())))
        {
            if (!string.IsNullOrEmpty(q.Keyword))
            {
                var keyword = q.Keyword;
                var tokens = je.Tokens.Where(x => x.Keyword.Contains(keyword, StringComparison.CurrentCultureIgnoreCase)).ToArray();
                je.Tokens.Clear();
                je.Tokens.Add(tokens);
            }

            foreach (var data in je.GetData().OfType<DataInPeriodOfOwner>().Where(x => x.Code == DataEntryCodes.Lp))
            foreach (var (code, lp) in analyser.GetLvAndLp(data.Value, data.From.ToDateTime()))
            {
                if (q.IgnoreLvs.Contains(code) || (q.ThoseLvs.Count > 0 && !q.ThoseLvs.Contains(code))) continue;
                yield return new LvReportEntry { ClientId = je.SubjectId, EmployeeId = je.OwnerId, Code = code, Lp = lp, Date = data.From };
            }
        }
    }

    private static IEnumerable<T> Latest<T>(IEnumerable<SubjectText> subjectTexts) where T : IDataObject =>
        subjectTexts.Select(x => x.GetReadOnlyDataObject<T>()).Where(x => x != null);
}
