/*
 * Supplies the "Planung" history entries for client subjects by merging history points of plan
 * tasks, plan reasons and plan task groups. The three history queries start together and are
 * awaited later. Plan task points are filtered against the loaded tasks before they are merged;
 * reason and group points pass through unchanged.
 */
using Telbezo.Data.Care;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Infrastructure.History;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Telbezo.Module.Care;

public class PlanHistoryDataProvider : HistoryDataProviderBase
{
    private ICmdQryEngine _cmdQryEngine;

    public PlanHistoryDataProvider(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory) 
        : base(informationProviderFactory)
    {
        _cmdQryEngine = cmdQryEngine;
    }

    public override string Name => "Planung";

    public override bool IsEnabled(SubjectAttribute sa)
    {
        return SubjectAttribute.Client == sa;
    }

    public override string[] GetScopeKinds()
    {
        return new[] { "pp" };
    }

    /// <summary>
    /// Uses a new DataObjectAccess over the query engine for each call instead of a shared unit of
    /// work.
    /// </summary>
    protected override async Task<HistoryPoint[]> GetHistoryPoints(Uid subjectId)
    {
        DataObjectAccess doa = new(_cmdQryEngine);

        List<HistoryPoint> result = new();

        Task<HistoryPoint[]> pointsForPlanTasksTask = doa.GetDataObjectHistoryRepository<PlanTasks>()
            .GetHistoryPointsForSubjectId(subjectId);

        Task<HistoryPoint[]> pointsForReasonsTask = doa.GetDataObjectHistoryRepository<PlanReason>()
            .GetHistoryPointsForSubjectId(subjectId);

        Task<HistoryPoint[]> pointsForPlanTasksGroupsTask = doa.GetDataObjectHistoryRepository<PlanTasksGroups>()
            .GetHistoryPointsForSubjectId(subjectId);

        await pointsForPlanTasksTask;

        // Loads each distinct task referenced by the task history points once, so that the points
        // can be filtered by the task's own date range.
        PlanTasks[] planTasks = await doa.GetDataObjectRepository<PlanTasks>().GetDataObjectsById(pointsForPlanTasksTask.Result
            .Select(x => x.SubjectTextId).Distinct());

        // Drops tasks that have both dates and end less than one day after they start, for example
        // a task whose To equals its From. Tasks missing From or To stay.
        Uid[] removeIds = planTasks.Where(x => x.From != null && x.To != null && x.To < x.From.AddDays(1))
            .Select(x => x.Id).ToArray();

        result.AddRange(pointsForPlanTasksTask.Result.Where(x => !removeIds.Contains(x.SubjectTextId)));

        // These two queries were started before the task lookup, so they ran while that lookup was
        // in progress.
        await pointsForReasonsTask;
        await pointsForPlanTasksGroupsTask;

        result.AddRange(pointsForReasonsTask.Result);
        result.AddRange(pointsForPlanTasksGroupsTask.Result);

        return result.ToArray();
    }
}
