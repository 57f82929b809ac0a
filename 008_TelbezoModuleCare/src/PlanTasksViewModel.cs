/*
 * Groups a subject's active plan tasks under the titles of their plan reasons and lets the user
 * move the selected task to another reason. Load fetches reasons and task objects for today, drops
 * ended and postponed entries, then FillTaskList builds Titles and Tasks from those lists.
 * SetIntervention edits two plan-task objects through edit strategies built on the loaded data, so
 * Load must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.ComponentModel;
using Caliburn.Micro;
using System.Windows.Input;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Data;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data.DataObject.Versionable;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Controls;
using System.Collections.Immutable;
using System.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Module.Care
{
public class PlanTasksViewModel:
        ScreenTD

    {
    private readonly ISystemClock _systemClock;
    /// <summary>
    /// Unit of work from Load. FillTaskList's principal lookup goes through it.
    /// </summary>
    private IUnitOfWork _uow;
    private List<PlanReason> _planReasons;
    private List<PlanTasks> _planTasks;
    private IEnumerable<KeyValuePair<string, IEnumerable<PTask>>> _tasks;
    private IDictionary<Uid, string> _titles;
    private PTask _selectedItem;
    public PlanTasksViewModel(ISystemClock systemClock)
        {
        _systemClock = systemClock;
        }


    public IEnumerable<KeyValuePair<string, IEnumerable<PTask>>> Tasks
        {
        get { return _tasks; }
        private set
            {
            _tasks = value;
            NotifyOfPropertyChange(()=>Tasks);
            }
        }

    public IDictionary<Uid, string> Titles
        {
        get { return _titles; }
        private set { SetProperty(ref _titles, value, () => Titles); }
        }
    public PTask SelectedItem
        {
        get { return _selectedItem; }
        set
            {
            // Bound views get two change notifications, first with null and then with the new
            // value.
            if (! ReferenceEquals(_selectedItem, value) )
                {
                _selectedItem = null;
                NotifyOfPropertyChange(() => SelectedItem);
                SetProperty(ref _selectedItem, value, () => SelectedItem);
                }
            }
        }

    public async Task Load(IUnitOfWork uow, Uid subjectId)
        {
        _uow = uow;
        // Both repository queries are started before either is awaited.
        var pR = _uow.DoE.GetDataObjectRepository<PlanReason>().GetDataObjects(subjectId, _systemClock.LdToday());
        var pT = _uow.DoE.GetDataObjectRepository<PlanTasks>().GetDataObjects(subjectId, _systemClock.LdToday());

        await Task.WhenAll(pR, pT);
        // Keeps entries that are open-ended or end after today; an entry ending exactly today is
        // dropped.
        _planReasons = pR.Result.Where(x => (x.To == null || x.To > _systemClock.LdToday())).ToList();
        // Task objects postponed from another entry are excluded as well.
        _planTasks = pT.Result.Where(x => (x.To == null || x.To > _systemClock.LdToday()) && x.PostponedFrom.IsNullOrEmpty()).ToList();
        await FillTaskList();

        }

    public void SetIntervention(KeyValuePair<Uid, string> reason)
        {
        var planReasonToId = reason.Key;
        // First throws if no loaded reason has this id.
        var planTo = _planReasons.First(x => x.Id == planReasonToId);
        var planTask = SelectedItem;
        if (planTask != null && planTo != null)
            {
            // Target object: the first tasks object whose id is listed in the chosen reason's
            // Tasks.
            var planToRemove = _planTasks.FirstOrDefault(x => planTo.Tasks.Contains(x.Id));
            // Source object: the one whose id equals the base id derived from the selected task's
            // id.
            var planToInsert = _planTasks.First(x => x.Id == PlanTasks.ToBaseID(planTask.Id));
            // Nothing moves when the chosen reason has no tasks object or the task already sits in
            // it.
            if (planToRemove != null && planToInsert != null && planToRemove.Id != planToInsert.Id)
                {
                // Task number within the source object, derived from the task id and used for the
                // removal below.
                var taskNrAtPlanTo = PlanTasks.GetTaskNr(planTask.Id);
                var strat = new Telbezo.Data.Care.Edit.PlanTasksEditStrategy(planToInsert, _systemClock, Common.Interval.TimingContext.Default, true);
                var stratR = new Telbezo.Data.Care.Edit.PlanTasksEditStrategy(planToRemove, _systemClock, Common.Interval.TimingContext.Default, true);
                // A copy with the same definition, interval, timing and dates is created in the
                // chosen reason's object through stratR.
                stratR.DataObject.CreateTask(
                    standardTaskId: planTask.Definition.StandardTaskId,
                    keyword: planTask.Definition.Keyword,
                    interval: planTask.Interval,
                    timing: planTask.Timing,
                    from: planTask.From,
                    to: planTask.To,
                    note: planTask.Definition.Note,
                    dataCollection: planTask.Definition.DataCollection);

                // The original is then removed from its source object by number, and both
                // strategies apply their changes.
                strat.DataObject.RemoveTask(taskNrAtPlanTo);
                stratR.ApplyChanges();
                strat.ApplyChanges();
                }
            // Not awaited, so the method returns before Titles and Tasks are rebuilt.
            FillTaskList();
            }
        }
    private async Task FillTaskList()
        {
        var titles = new Dictionary<Uid, string>();
        // Only reasons whose text yields a non-empty title get an entry, and entries are added in
        // title order.
        foreach (var reason in _planReasons
            .Select(x => new KeyValuePair<Uid, string>(x.Id, MarkdownScanner.GetTitle(x.Text)))
            .Where(x => !string.IsNullOrEmpty(x.Value))
            .OrderBy(x => x.Value)
                )
            {
            titles.Add(reason.Key, reason.Value);
            }
        Titles = titles;
        await _uow.AuthContext.GetPrincipal();
        // Each tasks object is paired with a reason id. It uses its own PlanReasonId, otherwise
        // the first reason whose base id equals the object's id, otherwise the default value.
        var cats = _planTasks.Select(x =>
            {
            // if id is already the begin then just take it 
            // otherwise find one
            var reasonId = x.PlanReasonId ?? _planReasons
                .Where(y => PlanTasks.ToBaseID(y.Id) == x.Id)
                .Select(y => y.Id)
                .FirstOrDefault();
            return new
                {
                ReasonID = reasonId,
                Tasks =
                    new PTaskBuilder(new DataObjectVersionable<PlanTasks>(x))
                        .GetPlanTasks(null, null, null)
                        .ToList()
                };
            })
            .Where(x => x.Tasks.Any())
            .ToArray();

        // The group key is the reason title, or null when the reason id is empty or has no title.
        // The default string ordering puts null-keyed groups first.
        Tasks = cats
            .Select(x => new KeyValuePair<string, IEnumerable<PTask>>
                        (
                        x.ReasonID.IsNullOrEmpty() ? null : Titles.ContainsKey(x.ReasonID) ? Titles[x.ReasonID] : null,
                        x.Tasks
                        )
                )
            .OrderBy(x => x.Key)
            .ToList();

        }
    }
}
