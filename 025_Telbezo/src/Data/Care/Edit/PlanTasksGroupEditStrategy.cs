using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DM;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.Care.Edit;

public class PlanTasksGroupEditStrategy
{
    private readonly PlanTasksGroups _origin;
    private readonly DOEditStrategy<PlanTasksGroups> _defaultEditStrategy;
    private readonly LocalDate _checktoday;

    private readonly IDataObjectAccess _doa;
    private readonly Uid _subjectId;

    private readonly IUnitOfWork _uow;

    public PlanTasksGroupEditStrategy(IUnitOfWork uow, IDataObjectAccess doa, PlanTasksGroups planTasksGroups, LocalDate checktoday, Common.Interval.TimingContext timingContext)
    {
        _uow = uow;
        _doa = doa;
        _subjectId = planTasksGroups.SubjectId;
        _checktoday = checktoday;
        _origin = planTasksGroups;
        _defaultEditStrategy = new DOEditStrategy<PlanTasksGroups>(planTasksGroups);
        // The wrapper gets its own clone, so its edits reach the DOEditStrategy copy only through
        // ApplyChanges.
        var cloned = _defaultEditStrategy.DataObject.Clone();

        DataObject = new PlanTasksGroupsEditWrapper(cloned, _checktoday);
        Todo();
    }

    private async Task Todo()
    {
        foreach (var entry in DataObject.Groups.Where(x => x.From == null && !string.IsNullOrEmpty(x.Interval)))
        {
            if (IntervalIncrementorHelper.Create(entry.Interval, entry.From ?? LocalDate.Today, entry.To ?? entry.To ?? LocalDate.MaxDate)?.IsStartDateSpecific ?? false)
            {
                var predicate = new DataObjectQueryPredicateParameterBuilder();
                predicate.SetSubjectId(_defaultEditStrategy.DataObject.SubjectId);
                // History is queried for the subject of the copy, across all of its
                // PlanTasksGroups history points.
                var historyPoints = await _doa.GetDataObjectHistoryRepository<PlanTasksGroups>().GetHistoryPoints(predicate.Build(), default);
                // Falls back to today when the subject has no history points.
                LocalDate from = historyPoints.Length != 0 ? historyPoints.Select(x => x.Date).Min() : LocalDate.Today;
                entry.From = from;
                this.Log().Warn($"PlanTasksGroups-IsStartDateSpecific fixed: {_defaultEditStrategy.DataObject.Id}, set Date to {entry.From}");
            }
        }
    }

    public PlanTasksGroupsEditWrapper DataObject { get; private set; }

    public void ApplyChanges()
    {
        var pt = _defaultEditStrategy.DataObject;
        // The group list is replaced wholesale, in the wrapper's order.
        pt.Groups.Clear();
        pt.Groups.AddRange(DataObject.Groups.Select(x => x.Definition));

        _defaultEditStrategy.ApplyChanges();
    }

    public async Task CheckAndApplyChanges()
    {
        // Groups are matched by name, so a renamed group counts as deleted.
        var deleted = _origin.Groups.Where(x => !DataObject.Groups.Where(y => y.Definition.Name == x.Name).Any()).ToList();
        if (deleted.Any())
        {
            // Loads the subject's plan tasks that are valid today.
            PlanTasks[] planTasksCollection = await _uow.DoE.GetDataObjectRepository<PlanTasks>().GetDataObjects(_subjectId, LocalDate.Today);
            // Alle PGs die ein Interval in der Form groupIntervalTemplate haben
            List<string> likeGroupIntervals = planTasksCollection.SelectMany(x => x.Tasks)
                .Where(x => x.To == null || x.To > LocalDate.Today)
                .Select(x => x.Interval)
                .Where(x => IntervalIncrementorHelper.IsLikeGroupInterval(x))
                .Distinct()
                .ToList();
            // A deleted group is restored when any task still open after today has a group-style
            // interval that names it. The restored entry is the original object from _origin.
            List<PlanTasksGroupsEntry> undoDeleteGroup = deleted.Where(group => likeGroupIntervals.Where(interval => IntervalIncrementorHelper.IsLikeGroupInterval(interval, group.Name)).Any()).ToList();
            if (undoDeleteGroup.Any())
            {
                foreach (PlanTasksGroupsEntry undoDeleteGroupEntry in undoDeleteGroup)
                {
                    DataObject.AddGroup(undoDeleteGroupEntry);
                }
                this.Log().Info($"PlanGroupsEditStrategy: UndoDeleteGroup");
            }
        }

        await Todo();
        ApplyChanges();
    }
}
