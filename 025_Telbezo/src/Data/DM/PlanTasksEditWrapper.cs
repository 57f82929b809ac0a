/*
 * Editable view of a PlanTasks object. The header properties write through and notify only when
 * the value changes. Tasks is an observable list of task edit entries, sorted by Sort and then
 * Keyword. CreateTask and RemoveTask change both that list and the underlying PlanTasks so the two
 * stay in step. Sort moves an entry next to its neighbour by adjusting sort numbers and then
 * rebuilding the list order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Common;
using Telbezo.Data.Care;

namespace Telbezo.Data.DM;

public class PlanTasksEditWrapper: INotifyPropertyChanged {
    readonly ObservableCollection<PlanTaskDefinitionEditEntry2> _tasks;
    readonly PlanTasks _planTasks;
    readonly LocalDate _checkToday;

    public PlanTasksEditWrapper(PlanTasks planTasks, LocalDate checktoday) {
        _planTasks = planTasks;
        _checkToday = checktoday;

        // Existing tasks are wrapped without newEntry, so their stored dates are not recalculated
        // from the interval.
        var tasks = _planTasks.Tasks.OrderBy(x => x.Sort).ThenBy(x => x.Keyword).Select(x => new PlanTaskDefinitionEditEntry2(x, checktoday));
        _tasks = new ObservableCollection<PlanTaskDefinitionEditEntry2>(tasks);
    }

    public string Note {
        get => _planTasks.Note ?? string.Empty;
        set {
            // The comparison uses the getter, which maps null to empty, so assigning "" to a null
            // note changes nothing and raises no event.
            if (Note == value)
                return;

            _planTasks.Note = value;
            OnPropertyChanged();
        }
    }

    public Uid PostponedFrom {
        get => _planTasks.PostponedFrom;
        set {
            if (PostponedFrom == value)
                return;

            _planTasks.PostponedFrom = value;
            OnPropertyChanged();
        }
    }

    public Uid PlanReasonId {
        get => _planTasks.PlanReasonId;
        set {
            if (PlanReasonId == value)
                return;

            _planTasks.PlanReasonId = value;
            OnPropertyChanged();
        }
    }

    public LocalDate From {
        get => _planTasks.From;
        set {
            if (From == value)
                return;

            _planTasks.From = value;
            OnPropertyChanged();
        }
    }

    public LocalDate To {
        get => _planTasks.To;
        set {
            if (To == value)
                return;

            _planTasks.To = value;
            OnPropertyChanged();
        }
    }

    public IEnumerable<PlanTaskDefinitionEditEntry2> Tasks => _tasks;

    public bool IsEmpty() {
        return _planTasks.IsEmpty();
    }

    public PlanTaskDefinitionEditEntry2 CreateTask(Uid standardTaskId, string keyword, string interval, string timing = null, LocalDate from = null, LocalDate to = null, string note = null, IDictionary<string, string> dataCollection = null) {
        // The definition is created in PlanTasks first, then wrapped as a new entry so its dates
        // follow its interval. It is appended at the end without re-sorting.
        var taskDef = _planTasks.CreateTask(standardTaskId, keyword, interval, timing, from, to, note, dataCollection);
        var task = new PlanTaskDefinitionEditEntry2(taskDef, _checkToday, true);

        _tasks.Add(task);
        return task;
    }

    public void RemoveTask(int nr) {
        // ToArray takes the matches before anything is removed, because removing from _tasks while
        // the Where query enumerates it would throw. Matching is by Definition.Id.
        foreach (var toRemove in _tasks.Where(x => x.Definition.Id == nr).ToArray())
            _tasks.Remove(toRemove);

        _planTasks.RemoveTask(nr);
    }

    public void Sort(PlanTaskDefinitionEditEntry2 entry, int direction) {
        if (entry == null)
            return;

        // The direction is added to the index, so -1 looks at the entry above and +1 at the entry
        // below. A neighbour outside the list ends the call.
        var pos = _tasks.IndexOf(entry) + direction;

        if (pos < 0 || pos >= _tasks.Count)
            return;

        var sibbling = _tasks[pos];

        // Different sort numbers are swapped. Equal ones are separated by shifting only the entry.
        // For example, both at 3 with direction -1 gives the entry 2, which then sorts before the
        // neighbour.
        if (sibbling.Sort != entry.Sort) {
            var sort = sibbling.Sort;
            sibbling.Sort = entry.Sort;
            entry.Sort = sort;
        } else {
            entry.Sort += direction;
        }
        RefreshList();
    }

    /// <summary>
    /// The list is emptied one item at a time and refilled in order, so observers get individual
    /// remove and add notifications.
    /// </summary>
    void RefreshList() {
        var list = _tasks.ToList();
        while (_tasks.Any())
            _tasks.RemoveAt(0);

        foreach (var task in list.OrderBy(x => x.Sort).ThenBy(x => x.Keyword))
            _tasks.Add(task);
    }

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
