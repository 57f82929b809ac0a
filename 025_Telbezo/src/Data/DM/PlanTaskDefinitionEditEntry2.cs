/*
 * Adds the task-only fields (keyword, note, group, sort order and data collection) to the shared
 * definition edit wrapper. It also keeps a keyword regex that lives only in the wrapper. On
 * construction, a loaded timing that fails validation is kept as a "- " line appended to the note,
 * so the text is not lost when the base blanks it.
 */
using System;
using System.Collections.Generic;
using Telbezo.Common.Interval;
using Telbezo.Data.Care;

namespace Telbezo.Data.DM;

public class PlanTaskDefinitionEditEntry2: PlanTaskDefinitionEditEntry1<PlanTaskDefinition> {
    string _keywordRegex;

    public PlanTaskDefinitionEditEntry2(PlanTaskDefinition planTaskDefinition, LocalDate checktoday, bool newEntry = false) : base(planTaskDefinition, checktoday, newEntry) {
        // The base constructor has already blanked an unreadable Timing on the definition, so the
        // timing as loaded is read from _loadedTiming.
        if (!string.IsNullOrEmpty(_loadedTiming) && !TimingDefinition.IsValid(_loadedTiming)) {
            // For example, a loaded "  xyz " becomes "- xyz". An existing note "abc" then becomes
            // "abc", a newline, and "- xyz".
            var newNote = _loadedTiming.Trim();

            if (!newNote.StartsWith("- "))
                newNote = "- " + newNote;

            // Setting Note here raises PropertyChanged before anyone can have subscribed.
            if (!string.IsNullOrEmpty(Note))
                Note += Environment.NewLine + newNote;
            else
                Note = newNote;
        }
    }

    public string Keyword {
        get => Definition.Keyword;
        set {
            Definition.Keyword = value;
            OnPropertyChanged();
        }
    }

    public string KeywordRegex {
        // Null reads as empty. The setter compares against the raw field, so assigning "" while it
        // is null still stores it and notifies. Of these properties, only this setter skips
        // unchanged values.
        get => _keywordRegex ?? string.Empty;
        set {
            if (_keywordRegex == value)
                return;

            _keywordRegex = value;
            OnPropertyChanged();
        }
    }

    public string Note {
        get => Definition.Note;
        set {
            Definition.Note = value;
            OnPropertyChanged();
        }
    }

    public string Group {
        get => Definition.Group;
        set {
            Definition.Group = value;
            OnPropertyChanged();
        }
    }

    public int Sort {
        get => Definition.Sort;
        set {
            Definition.Sort = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// This is the definition's own dictionary, so edits made through it raise no PropertyChanged.
    /// </summary>
    public IDictionary<string, string> DataCollection => Definition.DataCollection;
}
