/*
 * Loads the current user's notes through the query engine and turns them into named filter
 * entries, each a header with the ids of the notes it covers. Fill reads the subject id from the
 * principal, runs the query, rebuilds Flags and FilterEntries, and ends with OnFillDone choosing
 * the selection. GetDate and GetFlags search the result stored by Fill, so they depend on an
 * earlier Fill. Changes to FilterEntries and SelectedEntry raise PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Infrastructure.Notes;
public class NotesInfoViewModel : INotifyPropertyChanged {
    private IAuthenticationContext _authenticationContext;
    private ICmdQryEngine _cmdQryEngine;

    private GetMyNotesResult _result;
    private Entry[] _filterEntries;
    private Entry _selectedEntry;
    private Uid _subjectId;

    public NotesInfoViewModel(
        IAuthenticationContext authenticationContext,
        ICmdQryEngine cmdQryEngine
    ) {
        _authenticationContext = authenticationContext;
        _cmdQryEngine = cmdQryEngine;

        _filterEntries = [];
        Flags = [];
    }
    /// <summary>
    /// Keyed by flag name, then by note id; the tuple holds the value of that note's flag row
    /// without EntryById and the count of its other rows.
    /// </summary>
    public Dictionary<string, Dictionary<Uid, (int, int)>> Flags { get; }
    public Entry[] FilterEntries {
        get => _filterEntries;
        private set {
            // Equals on arrays compares references, so assigning a new empty array still raises a
            // change.
            if (Equals(_filterEntries, value))
                return;
            _filterEntries = value;
            OnPropertyChanged();
        }
    }
    public Entry SelectedEntry {
        get => _selectedEntry;
        set {
            if (_selectedEntry == value)
                return;
            _selectedEntry = value;
            OnPropertyChanged();
        }
    }

    public Uid SubjectId => _subjectId;

    public LocalDate GetDate(Uid id)
        => _result.Notes.Where(x => x.Id == id).Select(x => x.Date).FirstOrDefault();

    public NoteFlags[] GetFlags(Uid id)
        => _result.Flags.Where(x => x.SubjectTextId == id).ToArray();

    public async Task Fill() {
        var principal = await _authenticationContext.GetPrincipal();
        _subjectId = principal.GetSubjectId();

        var request = new GetMyNotesQuery();

        try {
            // A failing query is ignored, and _result keeps whatever it held before.
            _result = await _cmdQryEngine.QueryOneEx(request);
        } catch { }

        // Reset before the null check so listeners see an empty state when there is no result.
        Flags.Clear();
        FilterEntries = [];
        SelectedEntry = null;

        if (_result == null)
            return;

        // Sorting puts rows with a null EntryById first in each flag and note group, so First() is
        // that row, and groups lacking such a row are dropped. Example: a note with an Ack row of
        // value 2 and one row with an EntryById becomes (2, 1).
        _result.Flags
            .OrderBy(x => x.Flag).ThenBy(x => x.EntryById == null ? 0 : 1)
            .GroupBy(x => x.Flag)
            .Aggregate(Flags, (d, x) => {
                d.Add(
                    x.Key,
                    x.GroupBy(xx => xx.SubjectTextId)
                        .Where(xx => xx.First().EntryById == null)
                        .ToDictionary(xx => xx.Key, xx => (xx.First().Value, xx.Count() - 1))
                );
                return d;
            });

        var entries = new List<Entry>();
        Uid[] ids;

        ids = _result.Notes.Select(x => x.Id).ToArray();
        // Only non-empty entries are added, and the order here fixes the order of FilterEntries.
        if (ids.Length != 0)
            entries.Add(new("Alle", ids));

        if (Flags.TryGetValue(SubjectTextFlagNames.Ack, out var ackFlags)) {
            // A note qualifies while its flag value is above the number of other rows, e.g. (2, 1)
            // qualifies but (1, 1) does not.
            ids = ackFlags.Where(x => x.Value.Item1 > x.Value.Item2)
                .Select(x => x.Key).ToArray();

            if (ids.Length != 0)
                entries.Add(new("ohne Bestätigung", ids));
        }

        if (Flags.TryGetValue(SubjectTextFlagNames.Todo, out var todoFlags)) {
            ids = todoFlags.Where(x => x.Value.Item1 > x.Value.Item2)
                .Select(x => x.Key).ToArray();

            if (ids.Length != 0)
                entries.Add(new("todo", ids));
        }

        var myNotes = _result.Notes.Where(x => x.EntryById == _subjectId).Select(x => x.Id).ToArray();
        if (myNotes.Length != 0)
            entries.Add(new("Meine", myNotes));

        var clientNotes = _result.Notes.Where(x => x.SubjectAttribute == SubjectAttribute.Client).Select(x => x.Id).ToArray();
        if (clientNotes.Length != 0)
            entries.Add(new("Meine Klienten", clientNotes));

        var tome = _result.Notes.Where(x => x.SubjectId == _subjectId && x.SubjectAttribute == SubjectAttribute.Employee).Select(x => x.Id).ToArray();
        if (tome.Length != 0)
            entries.Add(new("An Mich", tome));

        FilterEntries = [.. entries];

        OnFillDone();
    }
    /// <summary>
    /// Selects the first entry, which is "Alle" whenever any notes were loaded; subclasses may
    /// override the initial choice.
    /// </summary>
    protected virtual void OnFillDone() {
        SelectedEntry = FilterEntries.FirstOrDefault();
    }
    public void SetEntry(Entry entry) {
        SelectedEntry = entry;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    public record Entry(string Header, Uid[] Ids);
}
