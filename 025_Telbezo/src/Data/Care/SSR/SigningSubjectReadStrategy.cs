/*
 * Holds the read delegates that signing code uses for one subject. There are per-subject list
 * reads, by-id reads, single-object reads and a pinned read, covering journal entries, plan
 * reasons, plan tasks, RNote objects, task groups and absences. Every property is init-only, so
 * each delegate can be set only when the object is built.
 */
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject.Versionable;

namespace Telbezo.Data.Care.SSR;

public class SigningSubjectReadStrategy
{
    public ReadBySubjectId<JournalEntry>
        ReadJournalEntries
    { get; init; }

    public ReadById<JournalEntry>
        ReadJournalEntriesById
    { get; init; }

    public ReadBySubjectId<PlanReason>
       ReadPlanReasonsForSubjectId
    { get; init; }

    public ReadBySubjectId<PlanTasks>
        ReadPlanTasksForSubjectId
    { get; init; }

    public ReadById<PlanTasks>
        ReadPlanTasksId
    { get; init; }

    public ReadBySubjectId<RNote>
        ReadRNotesForSubjectId
    { get; init; }

    public ReadById<RNote>
        ReadRNoteById
    { get; init; }

    public ReadBySubjectIdSingle<PlanTasksGroups>
        ReadPlanTasksGroup
    { get; init; }

    public ReadBySubjectIdSingle<Absences>
        ReadAbsencesForSubjectId
    { get; init; }

    public ReadPinned
        ReadPinned
    { get; init; }
}
