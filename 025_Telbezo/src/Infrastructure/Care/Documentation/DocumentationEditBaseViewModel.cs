/*
 * Sorts documentation message containers into three observable lists (to-do, done and others) and
 * raises property-change notifications for binding. Derived classes first call InitializeBase to
 * set subject, date, principal and timing context. They then feed containers through AddContainers
 * or AddContainer. GetList picks the target list, a linear scan with DocumentationEntryComparer
 * finds the sorted position, and an unsigned container matching the entry there in both order and
 * keyword is merged into a DocumentationEntry2. After a batch, to-do and done entries receive
 * group labels from timing keywords or the hour of day; that step and the SelectedTime setter
 * dereference the timing context, so it must be loaded first.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Utils;

namespace Telbezo.Infrastructure.Care.Documentation;

public abstract class DocumentationEditBaseViewModel : INotifyPropertyChanged {

    private IAuthenticationContext _authenticationContext;
    private ITimingContextProvider _timingContextProvider;
    /// <summary>
    /// The three lists are exposed only as IEnumerable, but as ObservableCollections they still
    /// raise collection-change events when this class edits them.
    /// </summary>
    private readonly ObservableCollection<DocumentationEntry> _entriesToDo;
    private readonly ObservableCollection<DocumentationEntry> _entriesOthers;
    private readonly ObservableCollection<DocumentationEntry> _entriesDone;

    private DocumentationMessageContainer? _currentContainer;
    private TimingPeriodDef _selectedTiming;

    protected TimingContext? _timingContext;


    protected DocumentationEditBaseViewModel(IAuthenticationContext authenticationContext,
        ITimingContextProvider timingContextProvider) {
        _authenticationContext = authenticationContext;
        _timingContextProvider = timingContextProvider;
        _entriesToDo = [];
        _entriesOthers = [];
        _entriesDone = [];
        _selectedTiming = TimingPeriodDef.Empty;
    }


    public IEnumerable<DocumentationEntry> EntriesToDo {
        get => _entriesToDo;
    }

    public IEnumerable<DocumentationEntry> EntriesDone {
        get => _entriesDone;
    }

    public IEnumerable<DocumentationEntry> EntriesOthers {
        get => _entriesOthers;
    }

    public DocumentationMessageContainer? CurrentContainer {
        get => _currentContainer;
        set {
            if (Equals(_currentContainer, value)) {
                return;
            }

            // If CompareHelper.Equals2 reports the values as equal, the field keeps its old value
            // and no notification is raised.
            if (!Common.CompareHelper.Equals2(_currentContainer, value)) {
                _currentContainer = value;
                OnPropertyChanged();
            }
        }
    }

    private ITelbezoPrincipal? _principal;
    
    /// <summary>
    /// Falls back to Uid.Empty when the principal yields no subject id.
    /// </summary>
    protected Uid OwnerId => _principal.GetSubjectId() ?? Uid.Empty;

    private Uid _subjectId;
    protected Uid SubjectId {
        get => _subjectId;
        private set {
            if (_subjectId == value) {
                return;
            }
            _subjectId = value;
            OnPropertyChanged();
        }
    }

    private LocalDate _date;
    public LocalDate Date { 
        get => _date; 
        private set {
            if(_date == value) {
                return;
            }
            _date = value;
            OnPropertyChanged();
        }
    }
    
    
    public TimingPeriodDef SelectedTiming {
        get => _selectedTiming;
        set {
            if (_selectedTiming != value) {
                _selectedTiming = value;
                OnPropertyChanged();
                // SelectedTime is computed from SelectedTiming, so bindings to it must be
                // refreshed as well.
                OnPropertyChanged(nameof(SelectedTime));
            }
        }
    }


    public TimeSpan? SelectedTime {
        get {
            // A zero or negative start span maps to null.
            return (SelectedTiming.SpanToStart > TimeSpan.Zero) ? SelectedTiming.SpanToStart : null;
        }
        set {
            if (SelectedTime == value) {
                return;
            }

            // A null time clears the selection to Empty. Otherwise the period is looked up for
            // that time with a zero span, which requires the timing context loaded by
            // InitializeBase.
            SelectedTiming = value == null ? TimingPeriodDef.Empty : _timingContext!.Info.GetTimingPeriodDef(value.Value, TimeSpan.Zero);

            OnPropertyChanged();
        }
    }

    


    protected async Task InitializeBase(Uid subjectId, LocalDate date) {
        SubjectId = subjectId;
        Date = date;

        // Without an authentication context, the principal and timing context stay null.
        if (_authenticationContext != null) {
            _principal = await _authenticationContext.GetPrincipal();
            _timingContext = await _timingContextProvider.Get();
        }
    }


    protected void ClearEntries() {
        _entriesDone.Clear();
        _entriesToDo.Clear();
        _entriesOthers.Clear();

    }
    
    protected ITelbezoPrincipal GetPrincipal() {
        return _principal;
    }

    /// <summary>
    /// A batch is inserted unpinned, and grouping is computed once after all inserts rather than
    /// per container.
    /// </summary>
    protected void AddContainers(List<DocumentationMessageContainer> containers) {
        foreach (var container in containers) {
            AddContainer(container, false);
        }
        SetTodoGroups();
        SetDoneGroups();
    }
    
    /// <summary>
    /// A null entry is ignored. For a merged entry, the head container is dropped and the entry is
    /// rebuilt in the same slot from its others. For example, others [B, C] become
    /// DocumentationEntry2(B, group, [C]), and others [B] become a plain entry for B.
    /// </summary>
    protected void RemoveEntry(IList<DocumentationEntry> list, DocumentationEntry? entry) {
        if (entry != null) {
            if (entry is DocumentationEntry2 entry2) {
                var index = list.IndexOf(entry);
                if (entry2.Others.Length == 1) {
                    list[index] = new DocumentationEntry(entry2.Others[0], entry2.Group, false);
                } else {
                    list[index] = new DocumentationEntry2(entry2.Others[0], entry2.Group!, entry2.Others[1..], false);
                }
            } else {
                list.Remove(entry);
            }
        }
    }

    /// <summary>
    /// Only the first entry of each run with the same timing keyword gets the group label. For
    /// keywords Morning, Morning, Noon, the label is set on the first and third entries.
    /// </summary>
    private void SetTodoGroups() {
        var group = string.Empty;
        for (int i = 0; i < _entriesToDo.Count; i++) {
            if (_entriesToDo[i].Container is SigningScheduleMessageContainer { SignCode: SignCode.None } container) {
                var timingPeriodDef = _timingContext!.Info.GetTimingPeriodDef(container.Date, container.Span);
                // Containers without a matching timing period are skipped and do not reset the
                // current group.
                if (timingPeriodDef != TimingPeriodDef.Empty) {
                    if (group != timingPeriodDef.Keyword) {
                        group = timingPeriodDef.Keyword;
                        _entriesToDo[i] = _entriesToDo[i] with { Group = group };  // assign new structure to take advantage of Record property notifications
                    }
                }
            }
        }
    }


    private void SetDoneGroups() {
        var group = string.Empty;
        for (int i = 0; i < _entriesDone.Count; i++) {
            if (_entriesDone[i].Container is SigningScheduleMessageContainer { SignCode: not SignCode.None } container) {
                // Takes the 24-hour hour of the task token, so 14:30 gives "14". Midnight gives
                // "00", which is blanked to an empty label.
                var label = container.SigningSchedule.TaskToken.Date.ToString("HH");
                if (label == "00") {
                    label = string.Empty;
                }
                if (group != label) {
                    group = label;
                    _entriesDone[i] = _entriesDone[i] with { Group = group };  // assign new structure to take advantage of Record property notifications
                }
            }
        }
    }

    /// <summary>
    /// Every insertion made by AddContainer goes through this overridable method.
    /// </summary>
    protected virtual void InsertEntry(IList<DocumentationEntry> list, int index, DocumentationEntry entry) {
        list.Insert(index, entry);
    }


    protected void AddContainer(DocumentationMessageContainer container, bool presentUser) {
        var list = GetList(container);

        // see if we already have an entry (some entries are generated during layout and
        // sampling of device data. Every new entry overwrites the previous one
        var potentialEntry = list.Where(x => x.PresentToUser).FirstOrDefault();
        // A pinned entry is taken out and re-added in sorted, unpinned position, so the new
        // container can take the top slot.
        if (potentialEntry != null) {
            list.Remove(potentialEntry);
            AddContainer(potentialEntry.Container, false);
        }

        if (presentUser) {
            // Pinned entries go straight to index 0 with no ordering or merging.
            InsertEntry(list, 0, new DocumentationEntry(container, string.Empty, presentUser));
        } else {
            var comparer = new DocumentationEntryComparer();
            // The scan stops at the first entry that the container does not sort after. Compare
            // results +1, +1, 0 give index 2 and comparison 0. An empty list leaves comparison at
            // -1 and index 0. If every result is positive, the index equals the count and no merge
            // happens.
            int index = 0;
            int comparison = -1;
            foreach (var entry in list) {
                comparison = comparer.Compare(container, entry);
                if (comparison > 0) {
                    index++;
                    continue;
                }
                break;
            }
            // see if we are on the same moment
            DocumentationEntry? other;
            // Merging requires the comparer to call the container and the entry at that index
            // equal, the container to be unsigned, and the keywords to match.
            if (comparison == 0 && index != -1 && container.SignCode == SignCode.None && IsSameEntryAt(index, out other)) {
                // An existing merged entry gets the container appended to its others, while a
                // plain entry becomes a DocumentationEntry2 with it as the only other. The group
                // resets to empty and is only recomputed by AddContainers.
                DocumentationEntry delta =  other switch{
                    
                    DocumentationEntry2 other2 => new DocumentationEntry2(other2.Container, string.Empty, [.. other2.Others, container], presentUser),
                    not null => new DocumentationEntry2(other.Container, string.Empty, [container], presentUser)
                };
                  
                list.RemoveAt(index);
                InsertEntry(list, index, delta);
            } else {
                InsertEntry(list, index, new DocumentationEntry(container, string.Empty, presentUser));
            }
        }

        // A local function that reads the enclosing list and container.
        bool IsSameEntryAt(int index, out DocumentationEntry? entry) {
            entry = list[index];
            return entry.Container.Keyword == container.Keyword;
        }
    }

    /// <summary>
    /// The order of the cases matters. A signing schedule with no message that is marked to-do must
    /// match before the general signing-schedule case sends everything else to done. Unknown
    /// container types fall back to to-do.
    /// </summary>
    protected IList<DocumentationEntry> GetList(DocumentationMessageContainer container) {
        return container switch {
            OnDemandTaskMessageContainer => this._entriesOthers,
            ToggleSideBarMessageContainer => this._entriesOthers,
            SigningScheduleMessageContainer { Message: null, IsToDo: true } => this._entriesToDo,
            SigningScheduleMessageContainer => this._entriesDone,
            _ => this._entriesToDo
        };
    }

    /// <summary>
    /// Searches done, then to-do, then others, comparing containers with ==. If nothing matches,
    /// both the entry and the list are null.
    /// </summary>
    protected (DocumentationEntry? Entry, IList<DocumentationEntry> List) GetEntry(DocumentationMessageContainer container) {
        var e = _entriesDone.Where(x => x.Container == container).FirstOrDefault();
        if (e != null) {
            return (e, _entriesDone);
        }
        e = _entriesToDo.Where(x => x.Container == container).FirstOrDefault();
        if (e != null) {
            return (e, _entriesToDo);
        }
        e = _entriesOthers.Where(x => x.Container == container).FirstOrDefault();
        if (e != null) {
            return (e, _entriesOthers);
        }
        return default;
    }





    /// <summary>
    /// An unknown container yields a null entry, so RemoveEntry leaves every list unchanged.
    /// </summary>
    protected void Remove(DocumentationMessageContainer container) {
        var (entry, list) = GetEntry(container);
        RemoveEntry(list, entry);
    }

    /// <summary>
    /// Only each entry's head container is yielded, so containers merged into others are not
    /// included. ContainersAll excludes the others list and drops duplicates through Union.
    /// </summary>
    protected IEnumerable<DocumentationMessageContainer> ContainersDone => _entriesDone.Where(x => x.Container != null).Select(x => x.Container);
    protected IEnumerable<DocumentationMessageContainer> ContainersToDo => _entriesToDo.Where(x => x.Container != null).Select(x => x.Container);
    protected IEnumerable<DocumentationMessageContainer> ContainersAll => ContainersDone.Union(ContainersToDo);

    

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name when no name is passed.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

}
