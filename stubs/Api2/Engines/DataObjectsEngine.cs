// Stand-in for api2: the data-object messages (cqrs/dataobjects, cqrs/subjecttexts).
using System.Collections;
using Google.Protobuf;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Withs;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// Stores data objects as subject texts and answers them back: a change is a new version of the
/// subject text with the object's id, a delete removes it, a transaction stores all or nothing.
/// A version is valid in the period the object carries (from/to, or its date; all time when it
/// has none), so the version valid on a date is the highest nr whose period holds it (SubjectText).
/// The documentation (journal entries, report notes) is kept as it was written: a version of it
/// holds from its entry on, so the one valid at a time is the one entered last by then (the dossier
/// as it stood, 027 /diff kind=dok and rnote); the subject text keeps the documented period.
/// </summary>
public sealed class DataObjectsEngine(TenantDbContext context) : Engine(context)
{
    private static UnspecificDataObjectTypeRegistry Registry => UnspecificDataObjectTypeRegistry.Instance;

    public override Task<ICmdResult> ExecuteAsync(ICmd cmd) => cmd switch
    {
        DataObjectManipulationsTransactionCommand t => Task.FromResult<ICmdResult>(Store(t)),
        _ => base.ExecuteAsync(cmd),
    };

    public override Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        DataObjectQuery q => Task.FromResult<IQueryResult>(Query(q)),
        SubjectTextsQuery q => Task.FromResult<IQueryResult>(Answer(AsAt(Context.SubjectTexts.Find(q.Where), q.Where), SubjectText.Descriptor)),
        DataObjectByIdsQuery q => Task.FromResult<IQueryResult>(Answer(q.Ids.Count == 0
            ? []
            : Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetIds(q.Ids).Build()), SubjectText.Descriptor)),
        DataObjectPreviousDateQuery q => Task.FromResult<IQueryResult>(Answer(
            Context.SubjectTexts.PreviousDate(q.SubjectId, q.DoInfo, q.Date) is { } date ? [date] : Array.Empty<LocalDate>(), LocalDate.Descriptor)),
        _ => base.QueryAsync(query),
    };

    /// <summary>
    /// The data objects of the subject texts found: each in the version valid on the period's
    /// start (the latest when there is none valid then), or the selected member of the subject
    /// texts.
    /// </summary>
    private MessageContainer Query(DataObjectQuery q)
    {
        var subjectTexts = Context.SubjectTexts.Find(q.Where);
        if (!string.IsNullOrEmpty(q.Select?.Select))
        {
            var member = typeof(SubjectText).GetProperty(q.Select.Select)
                         ?? throw new NotSupportedException($"api2 stand-in: no member {q.Select.Select}");
            var values = subjectTexts.Select(member.GetValue).Where(x => x != null).Select(x => x is Enum e ? Convert.ToInt32(e) : x!);
            if (q.Distinct) values = values.DistinctBy(x => x is IMessage m ? m.ToByteString().ToBase64() : x.ToString());
            return Answer(values.ToArray(), null);
        }

        var from = q.Where?.From;
        var dataObjects = subjectTexts.Select(x => (from == null ? null : Registry.Create(x, from)) ?? Registry.Create(x)).Where(x => x != null);
        return Answer(dataObjects.ToArray(), q.Where?.DoInfo is { } info ? EmptyOf(info, ByteString.Empty)?.Descriptor : null);
    }

    /// <summary>
    /// Subject texts asked with only a from date are asked as at that date: those with no version
    /// valid then (a plan that begins later) are left out, as the callers read that version (025
    /// PTaskProvider, 027 /diff kind=pp).
    /// </summary>
    private static SubjectText[] AsAt(SubjectText[] subjectTexts, DataObjectQueryPredicateParameter? where) =>
        where?.From == null || where.To != null ? subjectTexts : subjectTexts.Where(x => x.GetValue(where.From) != null).ToArray();

    private CommandResult Store(DataObjectManipulationsTransactionCommand command)
    {
        var store = Context.SubjectTexts;
        var user = Context.FindUser();
        using var tx = Context.Connection.BeginTransaction();
        foreach (var manipulation in command.Manipulations)
        {
            if (manipulation.Delete != null)
            {
                store.Delete(manipulation.Delete.Id, tx);
                continue;
            }

            var change = manipulation.Change ?? throw new InvalidOperationException("neither change nor delete");
            Store(change, user, tx);
        }

        tx.Commit();
        return CommandResult.CreateSuccess();
    }

    private void Store(DataObjectChangeCommand change, Uid? user, Microsoft.Data.Sqlite.SqliteTransaction tx)
    {
        var info = change.DoInfo ?? throw new InvalidOperationException("change without do_info");
        var dataObject = EmptyOf(info, change.Value)
                         ?? throw new InvalidOperationException($"no data object type {info.Type}/{info.Name}");
        var id = DataObjectIds.GetId(change.Value);
        if (id.IsNullOrEmpty()) throw new InvalidOperationException($"{dataObject.Descriptor.Name} without id");

        var stored = Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetId(id!).Build(), tx).FirstOrDefault();
        if (stored != null && (stored.DataObjectType != (int)info.Type || stored.TypeId != (info.Name ?? string.Empty)))
            throw new InvalidOperationException($"{id.ToGuidString()} is stored as another kind");
        // An unchanged object makes no new version.
        if (stored?.SubjectTextValues.FirstOrDefault(x => x.Nr == stored.CurrentNr)?.Value.Equals(change.Value) == true) return;

        var (from, to) = PeriodOf(dataObject);
        var entryAt = change.EntryAt ?? new LocalDate(DateTime.Now);
        var documentation = dataObject is JournalEntry or RNote;
        var version = new SubjectTextValue
        {
            Nr = stored == null ? SubjectTextHelper.FirstCurrentNr : stored.CurrentNr + 1,
            DateFrom = documentation ? entryAt : from,
            DateTo = documentation ? LocalDate.MaxDate : to,
            EntryAt = entryAt,
            EntryById = change.EntryById.IsNullOrEmpty() ? user : change.EntryById,
            Value = change.Value,
        };
        var subjectText = stored ?? new SubjectText
        {
            Id = id,
            DataObjectType = (int)info.Type,
            TypeId = info.Name ?? string.Empty,
            Created = version.EntryAt,
        };
        subjectText.SubjectId = dataObject.SubjectId;
        subjectText.DateFrom = from;
        subjectText.DateTo = to;
        subjectText.OwnerId = (dataObject as IWithOwnerId)?.OwnerId ?? Field<Uid>(dataObject, "owner_id");
        Context.SubjectTexts.Save(subjectText, version, LabelsOf(dataObject), tx);
    }

    /// <summary>
    /// The data object of the kind read from the bytes (an empty one from empty bytes); null for
    /// a kind no data object type of Telbezo.Common declares.
    /// </summary>
    private static IDataObject? EmptyOf(DataObjectInfo info, ByteString value) =>
        Registry.Create(new SubjectText
        {
            DataObjectType = (int)info.Type,
            TypeId = info.Name ?? string.Empty,
            SubjectTextValues = { new SubjectTextValue { Value = value } },
        });

    /// <summary>
    /// An open end is stored as LocalDate.MinDate/MaxDate: the clients compare the ends of the
    /// subject texts they read (e.g. PTaskProvider: DateTo &gt;= date).
    /// </summary>
    private static (LocalDate from, LocalDate to) PeriodOf(IDataObject dataObject)
    {
        var date = (dataObject as IWithDate)?.Date ?? Field<LocalDate>(dataObject, "date");
        var (from, to) = dataObject is IWithPeriod p
            ? (p.From, p.To)
            : (Field<LocalDate>(dataObject, "from") ?? date, Field<LocalDate>(dataObject, "to") ?? date);
        return (from ?? LocalDate.MinDate, to ?? LocalDate.MaxDate);
    }

    private static IEnumerable<string> LabelsOf(IDataObject dataObject)
    {
        var labels = dataObject is IWithLabels withLabels
            ? withLabels.GetLabels().Select(x => x.Name)
            : dataObject.Descriptor.FindFieldByName("labels")?.Accessor.GetValue(dataObject) switch
            {
                string text => text.Split(','),
                IEnumerable list => list.OfType<string>(),
                _ => [],
            };
        return labels.Select(x => x.Trim()).Where(x => x.Length > 0);
    }

    private static T? Field<T>(IMessage message, string name) where T : class =>
        message.Descriptor.FindFieldByName(name) is { IsRepeated: false } field ? field.Accessor.GetValue(message) as T : null;
}
