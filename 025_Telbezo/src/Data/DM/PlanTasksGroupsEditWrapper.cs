/*
 * Lists the groups of a PlanTasksGroups object as edit entries, sorted by name, in an observable
 * collection. The collection is exposed read-only. Adding and removing groups here changes only
 * that collection, not the underlying Groups list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Telbezo.Data.Care;

namespace Telbezo.Data.DM;

public class PlanTasksGroupsEditWrapper {
    readonly ObservableCollection<PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry>> _groups;
    readonly PlanTasksGroups _ptg;
    readonly LocalDate _checktoday;

    public PlanTasksGroupsEditWrapper(PlanTasksGroups ptg, LocalDate checktoday) {
        _ptg = ptg;
        _checktoday = checktoday;

        // Groups are wrapped without newEntry, so their stored dates are kept.
        var wrappers = _ptg.Groups.OrderBy(x => x.Name).Select(x => new PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry>(x, checktoday));
        _groups = new ObservableCollection<PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry>>(wrappers);
    }

    /// <summary>
    /// Each read returns a new read-only view over the same collection, so every view reflects
    /// later adds and removes.
    /// </summary>
    public ReadOnlyObservableCollection<PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry>> Groups => new (_groups);

    public void RemoveGroup(PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry> entry) {
        _groups.Remove(entry);
    }

    public PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry> AddGroup(PlanTasksGroupsEntry entry) {
        // The new wrapper is not marked as new, so no dates are derived from its interval on
        // creation.
        var wrapper = new PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry>(entry, _checktoday);
        _groups.Add(wrapper);

        return wrapper;
    }
}
