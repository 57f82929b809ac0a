/*
 * Fills the reader delegates of SigningSubjectReadStrategy with data-object-backed
 * implementations. The constructor binds each delegate to one of three generic readers. Those
 * readers get a history repository for a date from _doa, fetch records and wrap each one in
 * DataObjectVersionable. Pinned ids come from a flag query run on the command/query engine
 * instead.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Versionable;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Read;

namespace Telbezo.Data.Care.SSR;

public class SigningSubjectDaoReadStragegy : SigningSubjectReadStrategy
{
    private readonly IDataObjectAccess _doa;
    private readonly ICmdQryEngine     _engine;

    public SigningSubjectDaoReadStragegy(
        IDataObjectAccess doa,
        ICmdQryEngine cmdQryEngine)
    {
        _doa = doa;
        _engine = cmdQryEngine;

        // Each method-group conversion fixes T for its delegate. ReadPlanTasksGroup and
        // ReadAbsencesForSubjectId use the single-record reader; the others return arrays.
        ReadJournalEntries     = Read<JournalEntry>;
        ReadJournalEntriesById = ReadById<JournalEntry>;
        ReadPlanTasksForSubjectId = Read<PlanTasks>;
        ReadPlanReasonsForSubjectId = Read<PlanReason>;
        ReadPlanTasksId = ReadById<PlanTasks>;
        ReadPlanTasksGroup      = ReadSingle<PlanTasksGroups>;
        ReadAbsencesForSubjectId = ReadSingle<Adm.Absences>;

        ReadRNotesForSubjectId = Read<RNote>;
        ReadRNoteById = ReadById<RNote>;

        ReadPinned = ReadPinnedFnc;
    }

    private async Task<IVersionable<T>[]> ReadById<T>(Uid subjectId, Uid[] ids, LocalDate date) where T : IDataObject
    {
        // The repository is picked by date and then queried only by the given ids. Results keep
        // the repository's order.
        var d = await _doa.GetDataObjectHistoryRepository<T>(date).GetDataObjectsById(ids);
        // A null result becomes an empty array, so callers get an array rather than null.
        if (d is null)
            return Array.Empty<IVersionable<T>>();

        return d.Select(x => new DataObjectVersionable<T>(x)).ToArray();
    }

    private async Task<IVersionable<T>[]> Read<T>(Uid subjectId, LocalDate from, LocalDate to) where T : IDataObject
    {
        // The repository is chosen by the from date, not by to.
        var d = await _doa.GetDataObjectHistoryRepository<T>(from).GetDataObjects(subjectId, from, to);
        if (d is null)
            return Array.Empty<IVersionable<T>>();

        // Newest Created comes first.
        return d.OrderByDescending(x => x.Created)
            .Select(x => new DataObjectVersionable<T>(x))
            .ToArray();
    }

    private async Task<IVersionable<T>?> ReadSingle<T>(Uid subjectId, LocalDate lowerLimit) where T : IDataObject
    {
        var d = await _doa.GetDataObjectHistoryRepository<T>(lowerLimit).GetDataObject(subjectId);
        // This yields null when the repository for lowerLimit has no record for subjectId.
        return d is null ? null : new DataObjectVersionable<T>(d);
    }

    private async Task<Uid[]> ReadPinnedFnc(Uid subjectId)
    {
        // Without an engine no query can run, so nothing counts as pinned.
        if (_engine is null)
            return Array.Empty<Uid>();

        // Only the ids of subject texts flagged PinnedRNote for this subject are kept.
        var query = FindSubjectTextsWithFlag2.Create(SubjectTextFlagNames.PinnedRNote, subjectId);
        return (await _engine.QueryEx(query))
            .Select(x => x.Id)
            .ToArray();
    }
}
