/*
 * Lists the plan reasons of one subject that are still active, lets the user end or reopen each
 * one, and refreshes the list after every action. Load must run first, because it stores the unit
 * of work that Remove and Reactivate pass to PlanRemoveStrategy. Nothing is committed here; the
 * caller owns the unit of work and its save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.DM;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care;

public class PlanRemovingViewModel : ScreenTD
{
    private ISystemClock _systemClock;
    private IUnitOfWork _uow;
    private List<PlanReason> _planReasons;
    private List<Entry> _plansToRemove;
    private List<Entry> _plansToReactivate;

    public PlanRemovingViewModel(ISystemClock systemClock)
    {
        _systemClock = systemClock;
    }

    public List<Entry> PlansToRemove { get => _plansToRemove; set => SetProperty(ref _plansToRemove, value, () => PlansToRemove); }
    public List<Entry> PlansToReactivate { get => _plansToReactivate; set => SetProperty(ref _plansToReactivate, value, () => PlansToReactivate); }

    /// <summary>
    /// Keeps plan reasons that have no end or end after the end of yesterday.
    /// </summary>
    public async Task Load(IUnitOfWork uow, Uid subjectId)
    {
        _uow = uow;
        PlanReason[] data = await _uow.DoE.GetDataObjectRepository<PlanReason>().GetDataObjects(subjectId, LocalDate.Yesterday, null);

        _planReasons = data.Where(x => x.To == null || x.To > LocalDate.Yesterday.DayEndDate()).ToList();

        PlanTasks[] planTasks = await _uow.DoE.GetDataObjectRepository<PlanTasks>().GetDataObjects(subjectId, LocalDate.Yesterday, null);

        // Finds still-active tasks whose plan reason is not among those kept. It groups them by
        // plan reason id and joins their entry keywords with commas as a title.
        List<(Uid Key, string Title)> missing_reasons = planTasks.Where(x => x.To == null || x.To > LocalDate.Yesterday.DayEndDate())
            .Where(x => !_planReasons.Where(xx => xx.Id == x.PlanReasonId).Any())
            .GroupBy(x => x.PlanReasonId)
            .Select(x => (x.Key, string.Join(", ", x.SelectMany(xx => xx.Tasks).Select(xx => xx.Keyword)))).ToList();

        // Placeholder reasons get a "# " prefix so GetTitle reads the joined keywords as a
        // heading. They have no end date and a Sort of 0, so they always show and sort first.
        _planReasons.AddRange(missing_reasons.Select(x => new PlanReason() { Id = x.Key, Text = "# " + x.Title }));
        
        FillTaskList();
    }

    private void FillTaskList()
    {
        // Rebuilds the list from the in-memory reasons, showing those with no end or an end on or
        // after today, ordered by Sort and then by title.
        PlansToRemove = _planReasons.Where(x => x.To == null || x.To >= _systemClock.LdToday()).Select(x => new Entry()
        {
            ID = x.Id,
            Title = MarkdownScanner.GetTitle(x.Text),
            Sort = x.Sort,
        }).OrderBy(x => x.Sort).ThenBy(x => x.Title).ToList();
    }

    public async Task Remove(Entry item)
    {
        PlanRemoveStrategy removeStrategy = new PlanRemoveStrategy(_uow, _systemClock);
        await removeStrategy.Remove(item.ID);

        // The reason is dropped from the local list so it disappears at once, without being
        // reloaded from the unit of work.
        PlanReason reason = _planReasons.Where(x => x.Id == item.ID).FirstOrDefault();
        if (reason != null)
            _planReasons.Remove(reason);

        FillTaskList();
    }

    /// <summary>
    /// Reopens the plan through the strategy, but the in-memory list of reasons is left as it is
    /// before the list is rebuilt.
    /// </summary>
    public async Task Reactivate(Entry item)
    {
        PlanRemoveStrategy removeStrategy = new PlanRemoveStrategy(_uow, _systemClock);
        await removeStrategy.Reactivate(item.ID);

        FillTaskList();
    }

    /// <summary>
    /// One list row holding the plan reason id, its display title and its sort key.
    /// </summary>
    public class Entry
    {
        public Uid ID { get; set; }
        public string Title { get; set; }
        public int Sort { get; set; }
    }
}
