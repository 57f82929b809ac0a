/*
 * Edits the list of group entries held by a BranchGroup data object for a screen: StartEdit hands
 * in the object, and the add, rename and remove methods change its Groups list in place, each
 * guarded by a matching Can method or check. The entry to rename or remove is found by name
 * through SelectedItem, so names act as keys, and CanAddGroup and CanSetGroupName refuse names
 * already in use. Removal first asks the query engine for subjects assigned to the group and
 * removes the entry only when none come back. After each change RefreshScreen clears the input
 * state and raises a change notice for Entries, which is computed from the list rather than
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.DataObject;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Security;

public abstract class BranchGroupDOEditViewModelBase : ScreenTD, IDataObjectEditVM
{
    private BranchGroup _branchgroupDO;

    private string _selectedItem;

    private string _name;

    private string _message;

    private readonly ICmdQryEngine _subjectGroupsQryEngine;

    protected BranchGroupDOEditViewModelBase(ICmdQryEngine subjectGroupsQryEngine)
    {
        _subjectGroupsQryEngine = subjectGroupsQryEngine;
    }

    public BranchGroup BranchGroupDO
    {
        get
        {
            return _branchgroupDO;
        }
        set
        {
            SetProperty(ref _branchgroupDO, value, () => BranchGroupDO);
        }
    }

    /// <summary>
    /// Computed on every read, so views only see edits after the Entries change notice raised in
    /// RefreshScreen; null until StartEdit has supplied an object.
    /// </summary>
    public IEnumerable<string> Entries => BranchGroupDO?.Groups.Select((BranchGroupEntry x) => x.Name);

    public string SelectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            SetProperty(ref _selectedItem, value, () => SelectedItem);
            // Picking another entry drops any message left over from the previous one.
            Message = null;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            SetProperty(ref _name, value, () => Name);
        }
    }

    public string Message
    {
        get
        {
            return _message;
        }
        set
        {
            SetProperty(ref _message, value, () => Message);
        }
    }

    /// <summary>
    /// The cast has no type check, so an object that is not a BranchGroup throws
    /// InvalidCastException here.
    /// </summary>
    public Task StartEdit(IDataObject d)
    {
        BranchGroupDO = (BranchGroup)d;
        return Task.CompletedTask;
    }

    public void AddGroup(string name)
    {
        BranchGroupDO.Groups.Add(new BranchGroupEntry
        {
            Id = GuidHelper.New().ToUidEx(),
            Attribute = 3,
            Name = name,
            HasDate = false,
            Category = ""
        });
        RefreshScreen();
    }

    public bool CanAddGroup(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            // Names are compared case-sensitively with !=, so "Sales" and "sales" can both exist.
            return BranchGroupDO.Groups.All((BranchGroupEntry x) => x.Name != name);
        }
        return false;
    }

    public async Task RemoveGroup()
    {
        // Takes the first entry whose name matches the selection; with no selection or no match
        // nothing happens.
        BranchGroupEntry group = BranchGroupDO?.Groups.Where((BranchGroupEntry x) => x.Name == SelectedItem).FirstOrDefault();
        if (group == null)
        {
            return;
        }
        if (group.IsSystem)
        {
            Message = "Die Gruppe '" + group.Name + "' wird vom System verwaltet und kann nicht entfernt werden.";
            return;
        }
        // Only the entry id narrows the query; the other three arguments are passed as null.
        SubjectOfGroupResult[] array = await _subjectGroupsQryEngine.QueryEx(new FindSubjectsOfGroupQuery(group.Id, null, null, null));
        if (array.Any())
        {
            Message = $"Es sind noch {array.Length} Personen dieser Gruppe zugeordent.{Environment.NewLine}Die Gruppe kann erst gelöscht werden, wenn niemand zogeordent ist!";
        }
        else
        {
            BranchGroupDO.Groups.Remove(group);
            RefreshScreen();
        }
    }

    public void SetGroupName(string newName)
    {
        BranchGroupEntry branchGroupEntry = BranchGroupDO?.Groups.Where((BranchGroupEntry x) => x.Name == SelectedItem).FirstOrDefault();
        if (branchGroupEntry == null)
        {
            return;
        }
        if (branchGroupEntry.IsSystem)
        {
            Message = "Die Gruppe '" + branchGroupEntry.Name + "' wird vom System verwaltet und kann nicht umbenannt werden.";
        }
        else
        {
            // Without a new name the entry keeps its name, but RefreshScreen still clears the
            // selection and input.
            if (!string.IsNullOrEmpty(newName) && SelectedItem != null)
            {
                branchGroupEntry.Name = newName;
            }
            RefreshScreen();
        }
    }

    public bool CanSetGroupName(string name)
    {
        BranchGroupEntry branchGroupEntry = BranchGroupDO?.Groups.Where((BranchGroupEntry x) => x.Name == SelectedItem).FirstOrDefault();
        if (branchGroupEntry == null)
        {
            return false;
        }
        if (branchGroupEntry.IsSystem)
        {
            return false;
        }
        if (!string.IsNullOrEmpty(name))
        {
            // A name equal to the entry's current one counts as taken, so renaming to the same
            // text is refused.
            return BranchGroupDO?.Groups.All((BranchGroupEntry x) => x.Name != name) ?? false;
        }
        return false;
    }

    /// <summary>
    /// Clearing SelectedItem also runs its setter's Message reset, and Message is then cleared once
    /// more.
    /// </summary>
    private void RefreshScreen()
    {
        Name = null;
        SelectedItem = null;
        Message = null;
        NotifyOfPropertyChange("Entries");
    }
}
