/*
 * Edits the task list of a care plan and lets the user add tasks from a catalogue of standard
 * tasks. SetContext has to run first: it supplies the plan wrapper (Current) and the interval
 * groups, and most other members use them. The displayed list is rebuilt from Current.Tasks,
 * ordered by Sort and then by Keyword. A standard task can be chosen by typing text (Search, then
 * AddStandardTask) or by picking it in the flyout, and both routes end in AddTask. AddTask loads
 * the standard, copies usual defaults from the existing tasks and looks up a keyword regex.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Common.UI;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.DM;
using Telbezo.Data.Services;
using Telbezo.Data.Standards;
using Telbezo.Data.Care;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Utils;

namespace Telbezo.Module.Care;

public class PlanEditPlanTasksViewModel : ScreenTD
{
    private PlanTasksEditWrapper _current;
    private readonly IStandardTaskSearchService _standardTaskSearchService;
    private readonly StandardTasksSearchStrategy _standardTasksSearchStrategy;
    private readonly ICmdQryEngine _qryEngine;
    /// <summary>
    /// Bound list shown in the view; SetList clears and refills it, while AddTask and
    /// DeletePlanIntervention change it directly.
    /// </summary>
    private readonly ObservableCollection<PlanTaskDefinitionEditEntry2> _taskDefinitions = new();
    private PlanTaskDefinitionEditEntry2 _selectedTask;
    private bool _isNoteVisible;
    private bool _isIntervalVisible;
    private string _standardText;
    private bool _isIntervalFocused;
    private bool _isTaskFocused;
    /// <summary>
    /// Results of the last Search, kept so that AddStandardTask can map the chosen display text
    /// back to a standard id.
    /// </summary>
    private List<IdWithText> _standardTasks = [];
    private PlanReason _reason;

    public PlanEditPlanTasksViewModel(
        IStandardTaskSearchService standardTaskSearchService,
        PlanTasksGroupsEditViewModel planTasksGroupsEditViewModel,
        StandardTasksSearchStrategy standardTasksSearchStrategy,
        FlyoutCurrentStandardTasks flyoutCurrentStandardTasks,
        ICmdQryEngine qryEngine,
        IDataCollectorFactory dataCollectorFactory)
    {
        PlanTasksGroupsEditViewModel = planTasksGroupsEditViewModel;
        _standardTaskSearchService = standardTaskSearchService;
        _standardTasksSearchStrategy = standardTasksSearchStrategy;
        _qryEngine = qryEngine;
        DataCollectorFactory = dataCollectorFactory;

        // The flyout runs this command with the picked id, so a flyout selection goes through the
        // same AddTask path as typed text.
        var addCommand = ActionCommand.CreateAsync<Uid>("hinzufügen", AddTask);
        AddDependent(addCommand);
        flyoutCurrentStandardTasks.SetAction(addCommand);
        FlyoutCurrentStandardTasks = flyoutCurrentStandardTasks;
        AddDependent(FlyoutCurrentStandardTasks);
        // Raises CanAddTask whenever the flyout's current item changes, so the add button follows
        // the selection.
        AddDependent(new CurrentChanged2Observer(FlyoutCurrentStandardTasks,
            () => { NotifyOfPropertyChange(() => CanAddTask); }));

        // The command can run only while the note is hidden, and the wrapper reports IsNoteVisible
        // as its checked state.
        var showNote = new ActionCommandWrapper(
            ActionCommand.CreateSync("Bemerkung _für alle Maßnahmen", ShowNote, () => !IsNoteVisible), this,
            () => IsNoteVisible);
        AddDependent(showNote);

        var showInterval = new ActionCommandWrapper(
            ActionCommand.CreateSync("Intervall _definieren", ShowInterval, () => !IsIntervalVisible), this,
            () => IsIntervalVisible);
        AddDependent(showInterval);

        ScreenDecorations.AddDecorations(new ScreenDecorationBase("showInterval", showInterval));
        ScreenDecorations.AddDecorations(new ScreenDecorationBase("showNote", showNote));
    }

    public IDataCollectorFactory DataCollectorFactory { get; }
    public PlanTasksGroupsEditViewModel PlanTasksGroupsEditViewModel { get; }

    public Func<string, Task<IEnumerable<object>>> SearchStrategy => Search;


    public string StandardText
    {
        get => _standardText;
        set => SetProperty(ref _standardText, value, () => StandardText);
    }

    public IEnumerable Tasks => _taskDefinitions;

    public FlyoutCurrentStandardTasks FlyoutCurrentStandardTasks { get; }

    public IEnumerable<string> GroupNames => PlanTasksGroupsEditViewModel
        ?.Current
        ?.Groups
        .Select(x => x.Definition.Name)
        .OrderBy(x => x);

    public PlanTasksEditWrapper Current
    {
        get => _current;
        private set => SetProperty(ref _current, value, () => Current);
    }

    public bool CanAddTask => FlyoutCurrentStandardTasks?.Current != null;

    public PlanTaskDefinitionEditEntry2 SelectedTask
    {
        get => _selectedTask;
        set
        {
            // Resetting to null and notifying first means the view sees a change even when the
            // same entry is assigned again.
            if (_selectedTask is not null)
            {
                _selectedTask = null;
                NotifyOfPropertyChange(() => SelectedTask);
            }

            SetProperty(ref _selectedTask, value, () => SelectedTask);
        }
    }

    public bool IsNoteVisible
    {
        get => _isNoteVisible;
        private set => SetProperty(ref _isNoteVisible, value, () => IsNoteVisible);
    }

    public bool IsIntervalVisible
    {
        get => _isIntervalVisible;
        private set => SetProperty(ref _isIntervalVisible, value, () => IsIntervalVisible);
    }

    public bool IsIntervalFocused
    {
        get => _isIntervalFocused;
        set => SetProperty(ref _isIntervalFocused, value, () => IsIntervalFocused);
    }

    public PlanReason Reason
    {
        get => _reason;
        private set
        {
            _reason = value;
            NotifyOfPropertyChange("Reason");
        }
    }

    public bool IsTaskFocused
    {
        get => _isTaskFocused;
        set => SetProperty(ref _isTaskFocused, value, () => IsTaskFocused);
    }


    /// <summary>
    /// Returns null, not an empty sequence, for null or empty text; otherwise it trims the text,
    /// caches the hits and returns only their display values.
    /// </summary>
    public async Task<IEnumerable<object>> Search(string text)
    {
        IEnumerable<string> result = null;

        if (!string.IsNullOrEmpty(text))
        {
            _standardTasks = (await _standardTasksSearchStrategy.Search(text.Trim()))
                .ToList();

            result = _standardTasks.Select(x => x.Value);
        }

        return result;
    }


    public void ShowNote()
    {
        IsNoteVisible = true;
    }

    /// <summary>
    /// Besides revealing the interval area, this adds a group at once, so the area is not shown
    /// empty.
    /// </summary>
    public void ShowInterval()
    {
        IsIntervalVisible = true;
        PlanTasksGroupsEditViewModel.AddGroup();
    }

    public void ShowStandardTasks()
    {
        FlyoutCurrentStandardTasks.Show();
    }

    public Task AddStandardTask2()
    {
        ApplicationStatistics.Instance.AddTick(nameof(AddStandardTask2));
        return AddStandardTask();
    }

    public async Task AddStandardTask()
    {
        if (!string.IsNullOrEmpty(StandardText))
        {
            // Matches on exact display text against the cached results of the last Search; if text
            // matches several entries, the first one's id wins, and unknown text adds nothing.
            var standardId = _standardTasks.Where(x => x.Value == StandardText).Select(x => x.Id).FirstOrDefault();

            if (!UidExtensions.IsNullOrEmpty(standardId))
            {
                await AddTask(standardId);
            }
        }
    }

    public Task AddStandardTaskItem(string text)
    {
        ApplicationStatistics.Instance.AddTick(nameof(AddStandardTaskItem));
        StandardText = text;
        return AddStandardTask();
    }

    public async Task AddTask(Uid standardId)
    {
        // The input text is cleared and the flyout hidden before the standard is loaded, even if
        // that load finds nothing.
        StandardText = null;
        FlyoutCurrentStandardTasks.Hide();

        var standard = await GetStandardTask(standardId);

        if (standard is not null)
        {
            // The standard supplies keyword, note and data collection (standard tasks carry no
            // interval or timing: SetDefaultForNewTask takes the plan's usual ones). From and To stay unset.
            var pt = Current.CreateTask(
                standard.Id,
                standard.Keyword,
                null,
                null,
                null,
                null,
                standard.Notes,
                standard.GetDataCollection());

            // Defaults are computed from the tasks already listed, before the new entry is added
            // to the list.
            SetDefaultForNewTask(pt);

            await SetRegex(pt);

            _taskDefinitions.Add(pt);
            SelectedTask = pt;
            IsTaskFocused = true;
        }
    }

    /// <summary>
    /// The entry is removed both from the displayed list and from the plan wrapper, which is
    /// matched by definition id.
    /// </summary>
    public void DeletePlanIntervention()
    {
        if (SelectedTask is not null)
        {
            var task = SelectedTask;

            _taskDefinitions.Remove(task);

            Current.RemoveTask(task.Definition.Id);
            SelectedTask = null;
        }
    }

    public void SetSelectedTaskToNull()
    {
        SelectedTask = null;
        SetList();
    }

    public void SetContext(PlanReason reason, PlanTasksEditWrapper context, PlanTasksGroupsEditWrapper groupsDo)
    {
        Reason = reason;

        // Clears the old entries before the new context replaces Current, so no task from a
        // previous plan stays visible.
        _taskDefinitions.RemoveAll();

        Current = context;
        PlanTasksGroupsEditViewModel.SetContext(groupsDo);

        // The subscription keeps GroupNames and IsIntervalVisible in step with later changes to
        // the groups; OnDeactivateAsync removes it on close.
        if (PlanTasksGroupsEditViewModel?.Current?.Groups is INotifyCollectionChanged col)
        {
            // ReSharper disable once ArrangeAccessorOwnerBody
            col.CollectionChanged += PlanEditPlanTasksViewModel_CollectionChanged;
        }

        IsNoteVisible = !string.IsNullOrEmpty(Current?.Note);
        IsIntervalVisible = groupsDo.Groups.Any();

        if (Current is not null)
        {
            // Each regex lookup is started without being awaited, so SetList below runs before the
            // lookups finish.
            foreach (var task in Current.Tasks)
            {
                SetRegex(task);
            }
        }

        SetList();
    }

    public void UpSort(PlanTaskDefinitionEditEntry2 entry)
    {
        Sort(entry, -1);
    }

    public void DownSort(PlanTaskDefinitionEditEntry2 entry)
    {
        Sort(entry, 1);
    }


    /// <summary>
    /// Direction is -1 for up and +1 for down; after Current reorders, the list is rebuilt so the
    /// new Sort values show.
    /// </summary>
    private void Sort(PlanTaskDefinitionEditEntry2 entry, int direction)
    {
        Current.Sort(entry, direction);
        SetList();
    }

    /// <summary>
    /// Tasks with equal Sort are ordered by keyword. For example, Sort 1 "Wash" and Sort 1 "Bathe"
    /// are shown as Bathe, then Wash.
    /// </summary>
    private void SetList()
    {
        _taskDefinitions.RemoveAll();

        foreach (var task in Current.Tasks
                     .OrderBy(x => x.Sort)
                     .ThenBy(x => x.Keyword))
        {
            _taskDefinitions.Add(task);
        }
    }


    /// <summary>
    /// Returns null when the query finds no standard with this id; AddTask then does nothing.
    /// </summary>
    private async Task<StdTask> GetStandardTask(Uid id)
    {
        var cmd = new FindStdTasks([id]);

        return (await _qryEngine.QueryEx(cmd)).FirstOrDefault();
    }

    private void SetDefaultForNewTask(PlanTaskDefinitionEditEntry2 pt)
    {
        // With no listed tasks, the new entry keeps the interval, timing and sort that CreateTask
        // gave it.
        if (_taskDefinitions.Any())
        {
            // A null timing is grouped with an empty one, so both count as the same "no timing"
            // key.
            var grouped = _taskDefinitions
                .GroupBy(x => new { x.Interval, Timing = x.Timing ?? string.Empty })
                .Select(x => new { x.Key, Count = x.Count() })
                .ToList();

            // An interval and timing pair becomes the default only if at least 90% of tasks share
            // it. With 10 tasks split 9 and 1, the threshold is 9 and the 9-task pair wins. With 8
            // and 2, no pair qualifies. Two pairs can't both reach 90%, so SingleOrDefault never
            // finds more than one.
            var threshold = grouped.Sum(x => x.Count) * 0.9;

            var best = grouped.SingleOrDefault(x => x.Count >= threshold);

            if (best != null)
            {
                pt.Interval = best.Key.Interval;

                // An empty timing key leaves the new task's timing unchanged; only the interval is
                // copied.
                if (!string.IsNullOrEmpty(best.Key.Timing))
                {
                    pt.Timing = best.Key.Timing;
                }
            }

            // Puts the new task after the current maximum. For example, with Sort values 0, 1 and
            // 3, the new task gets 4.
            pt.Sort = _taskDefinitions.Max(x => x.Sort) + 1;
        }
    }

    /// <summary>
    /// When the keyword matches no standard task, the entry keeps its existing regex.
    /// </summary>
    private async Task SetRegex(PlanTaskDefinitionEditEntry2 pt)
    {
        var task = await _standardTaskSearchService.FindSingle(pt.Keyword);

        if (task is not null)
        {
            pt.KeywordRegex = task.Regex;
        }
    }

    private void PlanEditPlanTasksViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        NotifyOfPropertyChange(() => GroupNames);

        // Hides the interval area again once the last group is removed.
        IsIntervalVisible = PlanTasksGroupsEditViewModel?.Current?.Groups?.Any() ?? false;
    }


    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
        // The handler is detached only on close; simply deactivating keeps it attached.
        if (close)
        {
            if (PlanTasksGroupsEditViewModel?.Current?.Groups is INotifyCollectionChanged col)
            {
                col.CollectionChanged -= PlanEditPlanTasksViewModel_CollectionChanged;
            }
        }

        return base.OnDeactivateAsync(close, cancellationToken);
    }
}
