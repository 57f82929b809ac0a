/*
 * Groups one subject's signing data: the From and To dates, name, labels, absences, schedules,
 * pinned R-note ids and two note scopes.
 */
using System;
using System.Collections.Generic;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes;

public interface ISigningDataScope
{
    /// <summary>
    /// The lists have no setter, so callers fill them in place.
    /// </summary>
    List<Tuple<DateRange, string>> Absences { get; }

    LocalDate From { get; set; }

    string Labels { get; set; }

    string Name { get; set; }

    SigningSchedulesTokenNoteScope NotesScope { get; }

    Uid[] PinnedRNotes { get; set; }

    SigningSubjectRNotesScope RNotesScope { get; }

    List<SigningSchedule> Schedules { get; }

    Uid SubjectId { get; set; }

    LocalDate To { get; set; }
}
