/*
 * Edits the groups of a PlanTasksGroupsEditWrapper passed in through SetContext. It keeps the
 * selected index and the selected group in step, deletes the selected group, and adds a new group
 * named with the lowest unused number. SetContext must come before selecting a group or calling
 * AddGroup, since both read Current.
 */
using System.Linq;
using System.Text.RegularExpressions;
using PlanTasksGroupsEntry = Telbezo.Data.Care.PlanTasksGroupsEntry;
using Telbezo.Data.DM;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care;

public class PlanTasksGroupsEditViewModel : ScreenTD
{
    /// <summary>
    /// Matches whole names such as "I 3" and captures the digits as nr.
    /// </summary>
    static readonly Regex _namePattern = new(@"^I (?<nr>\d+)$");

    private PlanTasksGroupsEditWrapper _current;
    private PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry> _selectedGroup;

    private bool _isDefinitionFocused;
    public bool IsDefinitionFocused
    {
        get => _isDefinitionFocused;
        set => SetProperty(ref _isDefinitionFocused, value, () => IsDefinitionFocused);
    }

    public PlanTasksGroupsEditWrapper Current 
    {
        get => _current;
        set => SetProperty(ref _current, value, () => Current);
    }

    private int _selectedIndex = -1;

    public int SelectedIndex
    {
        get => _selectedIndex;
        set
        {
            // The group is refreshed only when the index really changes, and any negative index
            // clears it.
            if (SetProperty(ref _selectedIndex, value, () => SelectedIndex))
                SelectedGroup = SelectedIndex >= 0 ? Current.Groups[_selectedIndex] : null;
        }
    }

    public PlanTaskDefinitionEditEntry1<PlanTasksGroupsEntry> SelectedGroup
    {
        get => _selectedGroup;
        set => SetProperty(ref _selectedGroup, value, () => SelectedGroup);
    }

    public void SetSelectedGroupToNull()
    {
        SelectedIndex = -1;
        SelectedGroup = null;
    }

    public void SetContext(PlanTasksGroupsEditWrapper context)
    {
        Current = context;
    }

    public void Delete()
    {
        if (SelectedGroup is not null)
        {
            _current.RemoveGroup(SelectedGroup);
            SelectedIndex = -1;
            SelectedGroup = null;
        }
    }

    public void AddGroup()
    {
        // Only names matching the pattern count, so a custom-named group never blocks a number.
        var existingNumbers = Current
            .Groups
            .Where(x => string.IsNullOrEmpty(x.Definition.Name) == false)
            .Select(x => _namePattern.Match(x.Definition.Name))
            .Where(x => x.Success)
            .Select(x => int.Parse(x.Groups["nr"].Value))
            .OrderBy(x => x)
            .ToList();

        int nr = 1;

        // Finds the lowest free number, for example existing 1, 2 and 4 give 3.
        while (existingNumbers.Contains(nr))
            ++nr;

        PlanTasksGroupsEntry grp = new PlanTasksGroupsEntry
        {
            Name = $"I {nr}"
        };

        // The returned entry becomes the selection, and focus moves to its definition for editing.
        SelectedGroup = _current.AddGroup(grp);
        IsDefinitionFocused = true;
    }
}
