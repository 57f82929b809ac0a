/*
 * Holds the shared settings of an engagements view, bound through INotifyPropertyChanged: the
 * selected group, the engagement context, a day count and a date window, plus display flags. Init
 * loads the current principal, builds selectable lists of groups and branches and of engagement
 * contexts, and wires each item so that only one stays selected and the matching Selected property
 * follows it. The date and day setters clamp their input to fixed ranges, and DateFrom also pulls
 * SelectedDate back into the window that starts at DateFrom.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Infrastructure.Care.Engagements;

public class EngagementsSettingsViewModelBase : INotifyPropertyChanged
{
    /// <summary>
    /// Static and writable, so it is shared by all instances; it is the Id of the synthetic first
    /// entry that Init adds to Groups.
    /// </summary>
    public static Uid MySubjectsGroupId = Uid.Empty;
    /// <summary>
    /// Offset in days from today that DateMinValue uses as the earliest allowed DateFrom.
    /// </summary>
    public static int MinDateDays = -30;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IInformationProvider<string, Uid> _branchNameProvider;
    private readonly IInformationProvider<GroupInfo, Uid> _groupInfoProvider;
    private readonly ICmdQryEngine _qryEngine;
    private DateTime _dateFrom = DateTime.Today;
    protected int _days = 3;
    protected bool _isAddNotesVisible;
    private int _selectedEngagementContext;
    protected bool _showBadges;
    protected bool _showSpans;
    private bool _isAddNotesVisibleVisible;

    private bool _canSelectGroupId = true;
    private DateTime _selectedDate;

    protected Uid _selectedGroupId;
    private SelectableEntity<EngagementContext>[] _contexts;
    private SelectableEntity<GroupInfo>[] _groups;
    private ITelbezoPrincipal _principal;

    public EngagementsSettingsViewModelBase(IInformationProviderFactory informationProviderFactory,
        IAuthenticationContext authenticationContext, ICmdQryEngine cmdQryEngine)
    {
        // With a null factory both providers stay null; Init checks only the branch provider
        // before use.
        _groupInfoProvider = informationProviderFactory?.OfGroups();
        _branchNameProvider = informationProviderFactory?.OfBranchName();
        _authenticationContext = authenticationContext;
        _qryEngine = cmdQryEngine;
    }

    public SelectableEntity<GroupInfo>[] Groups
    {
        get => _groups;
        private set
        {
            // The lists are arrays, so this is reference equality: every new array from Init
            // raises the event even when its items are the same.
            if (Equals(_groups, value)) return;
            _groups = value;
            RaisePropertyChanged();
        }
    }

    public SelectableEntity<EngagementContext>[] Contexts
    {
        get => _contexts;
        private set
        {
            if (Equals(_contexts, value)) return;
            _contexts = value;
            RaisePropertyChanged();
        }
    }

    public bool CanSelectGroupId
    {
        get => _canSelectGroupId;
        set
        {
            if (_canSelectGroupId != value)
            {
                _canSelectGroupId = value;
                RaisePropertyChanged();
            }
        }
    }

    public Uid SelectedGroupId
    {
        get => _selectedGroupId;
        set
        {
            if (_selectedGroupId != value)
            {
                _selectedGroupId = value;
                RaisePropertyChanged();
            }
        }
    }


    public int SelectedEngagementContext
    {
        get => _selectedEngagementContext;
        set
        {
            if (_selectedEngagementContext != value)
            {
                _selectedEngagementContext = value;
                RaisePropertyChanged();
            }
        }
    }


    /// <summary>
    /// Clamped to the range DaysMinValue to DaysMaxValue, which is 1 to 14. For example, 20 stores
    /// 14 and 0 stores 1. The first check compares the unclamped value, so the second check keeps
    /// an already clamped value from raising the event again.
    /// </summary>
    public int Days
    {
        get => _days;
        set
        {
            if (_days == value) return;
            var val = value;
            if (value < DaysMinValue) val = DaysMinValue;
            if (value > DaysMaxValue) val = DaysMaxValue;
            if (_days != val)
            {
                _days = val;
                RaisePropertyChanged();
            }
        }
    }

    public int DaysMinValue => 1;

    public int DaysMaxValue => 14;

    public DateTime DateMinValue => DateTime.Today.AddDays(MinDateDays);

    public DateTime DateMaxValue => DateTime.Today.AddDays(7);

    /// <summary>
    /// The value is cut to its date part and clamped between today minus 30 days and today plus 7
    /// days. The range checks compare the original value, time included.
    /// </summary>
    public DateTime DateFrom
    {
        get => _dateFrom;
        set
        {
            if (Equals(_dateFrom, value)) return;
            var val = value.Date;
            if (value < DateMinValue) val = DateMinValue;
            if (value > DateMaxValue) val = DateMaxValue;
            if (_dateFrom != val)
            {
                _dateFrom = val;
                RaisePropertyChanged();
                // Keeps SelectedDate inside the window from DateFrom to DateFrom plus Days. For
                // example, with Days at 3, a SelectedDate five days after the new DateFrom is
                // moved back to three days after it, and one before DateFrom is moved up to
                // DateFrom.
                if (SelectedDate < DateFrom)
                    SelectedDate = DateFrom;
                else if (SelectedDate > DateFrom.AddDays(Days)) SelectedDate = DateFrom.AddDays(Days);
            }
        }
    }

    public DateTime SelectedDate
    {
        get => _selectedDate;
        set
        {
            if (_selectedDate != value)
            {
                _selectedDate = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// Only Init sets this, and it turns true once a principal has been found.
    /// </summary>
    public bool IsAddNotesVisibleVisible
    {
        get => _isAddNotesVisibleVisible;
        private set
        {
            if (_isAddNotesVisibleVisible == value) return;
            _isAddNotesVisibleVisible = value;
            RaisePropertyChanged();
        }
    }


    public bool IsAddNotesVisible
    {
        get => _isAddNotesVisible;
        set
        {
            if (_isAddNotesVisible != value)
            {
                _isAddNotesVisible = value;
                RaisePropertyChanged();
            }
        }
    }

    public bool ShowBadges
    {
        get => _showBadges;
        set
        {
            if (_showBadges != value)
            {
                _showBadges = value;
                RaisePropertyChanged();
            }
        }
    }

    public bool ShowSpans
    {
        get => _showSpans;
        set
        {
            if (_showSpans != value)
            {
                _showSpans = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// The current selections are read before any await so the rebuilt lists can select the same
    /// Ids again. If there is no principal or the query returns null, the method returns early and
    /// Groups and Contexts keep their old values.
    /// </summary>
    public virtual async Task Init()
    {
        var currrentGroupId = SelectedGroupId;
        var currentContextId = SelectedEngagementContext;
        _principal = await _authenticationContext.GetPrincipal();
        if (_principal == null) return;

        IsAddNotesVisibleVisible = true;

        var query = new FindSubjectGroupsOfSubjectsQuery();
        // Looks up the groups of the principal's own subject; only groups found here can appear in
        // the list, besides the synthetic entry and the branches.
        query.SubjectIds.Add(_principal.GetSubjectId());
        var subjectGroupsOfSubjects = await _qryEngine.QueryEx(query);
        if (subjectGroupsOfSubjects == null) return;

        var groups = subjectGroupsOfSubjects.SelectMany(x => x.Groups).Distinct().ToArray();

        var groupList = new List<SelectableEntity<GroupInfo>>();
        // The synthetic entry always comes first, so the list is never empty and it becomes the
        // default when no previous selection matches.
        groupList.Add(new SelectableEntity<GroupInfo>(new GroupInfo
        {
            Id = MySubjectsGroupId,
            Name = "bisherige KlientInnen"
        }));
        var groupsWithSubjectAttribute = await _groupInfoProvider.GetAll();
        // Keeps only provider groups that carry the CreateSubject attribute and that contain the
        // principal's subject, sorted by name and marked selected if they match the previous group
        // Id.
        groupList.AddRange(groupsWithSubjectAttribute
            .Where(x => x.Value.SubjectAttribute.Contains(SubjectAttribute.CreateSubject))
            .Where(x => groups.Contains(x.Key))
            .Select(x => x.Value)
            .OrderBy(x => x.Name)
            .Select(x => new SelectableEntity<GroupInfo>(x) { IsSelected = x.Id == currrentGroupId }));

        if (_branchNameProvider != null)
        {
            // Adds the principal's branch and its sub-branches, but not those whose first sub
            // level is one of the three excluded BranchHelper values. Each becomes a GroupInfo
            // whose Id is the branch key.
            var branches = (await _branchNameProvider.GetAll())
                .Where(x => BranchHelper.IsEqualOrSubBranch(_principal.BranchId, x.Key.ToGuidEx2()))
                .ToList();
            int[] excludeSub =
            [
                BranchHelper.Sub1Base,
                BranchHelper.Sub1Bin,
                BranchHelper.Sub1Archive
            ];
            groupList.AddRange(branches
                .Where(x => !excludeSub.Contains(BranchHelper.GetSub1(x.Key.ToGuid())))
                .Select(x => new SelectableEntity<GroupInfo>(new GroupInfo
                {
                    Name = x.Value,
                    Id = x.Key
                })
                {
                    IsSelected = x.Key == currrentGroupId
                }));
        }

        Groups = groupList.ToArray();
        if (!Groups.Any()) return;

        // Falls back to the first entry, which is the synthetic one, when the earlier selection is
        // no longer present.
        if (!Groups.Where(x => x.IsSelected).Any()) Groups.First().IsSelected = true;

        // This writes the field directly, so no change event is raised for SelectedGroupId here.
        _selectedGroupId = Groups
            .Where(x => x.IsSelected)
            .Select(x => x.Entity.Id)
            .FirstOrDefault();

        // Each call adds handlers to the newly created items. Selecting one item clears all
        // others. Each cleared item fires its own handler again, and every pass recomputes
        // SelectedGroupId. Clearing the only selected item leaves SelectedGroupId at the default
        // Uid.
        foreach (var g in Groups)
            g.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectableEntity<GroupInfo>.IsSelected))
                {
                    var se = s as SelectableEntity<GroupInfo>;
                    if (se != null)
                    {
                        if (se.IsSelected)
                            foreach (var selected in Groups.Where(x => x.IsSelected && x.Entity.Id != se.Entity.Id)
                                         .ToArray())
                                selected.IsSelected = false;
                        SelectedGroupId = Groups
                            .Where(x => x.IsSelected)
                            .Select(x => x.Entity.Id)
                            .FirstOrDefault();
                    }
                }
            };

        // Raised again after the selection fix-up and handler wiring, so bindings read the final
        // IsSelected states.
        RaisePropertyChanged(nameof(Groups));

        // Items come from the keyed EngagementContexts.All. The previous selection is matched by
        // key, but SelectedEngagementContext is later read from each entity's Id.
        Contexts = EngagementContexts.All.Select(x =>
                new SelectableEntity<EngagementContext>(x.Value) { IsSelected = x.Key == currentContextId })
            .ToArray();

        // First throws InvalidOperationException if EngagementContexts.All is empty.
        if (!Contexts.Where(x => x.IsSelected).Any()) Contexts.First().IsSelected = true;

        _selectedEngagementContext = Contexts
            .Where(x => x.IsSelected)
            .Select(x => x.Entity.Id)
            .FirstOrDefault();

        // Applies the same single-selection rule as the group handlers, kept in step with
        // SelectedEngagementContext.
        foreach (var c in Contexts)
            c.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectableEntity<EngagementContext>.IsSelected))
                {
                    var se = s as SelectableEntity<EngagementContext>;
                    if (se != null)
                    {
                        if (se.IsSelected)
                            foreach (var selected in Contexts.Where(x => x.IsSelected && !(x.Entity.Id == se.Entity.Id))
                                         .ToArray())
                                selected.IsSelected = false;
                        SelectedEngagementContext = Contexts
                            .Where(x => x.IsSelected)
                            .Select(x => x.Entity.Id)
                            .FirstOrDefault();
                    }
                }
            };

        RaisePropertyChanged(nameof(Contexts));
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling property's name, so setters can call this with no
    /// argument.
    /// </summary>
    protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
