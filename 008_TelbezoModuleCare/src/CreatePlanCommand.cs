/*
 * Creates a plan for the subject named in the "subjectid" argument, gives it a new id and a sort
 * value after the subject's existing plans, then passes it to the shared plan edit strategy in the
 * same unit of work.
 */
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.XReport;
namespace Telbezo.Module.Care;

public class CreatePlanCommand(IUnitOfWorkManager uowManager, PlanEditStrategy planEditStrategy,
    ISystemClock systemClock)
    : IXReportCommand
{
    public async Task ExecuteAsync(Dictionary<string, string> args)
    {
        var subjectId = args.TryGetValue("subjectid", out var argstr2) ? Uid.Parse(argstr2) : Uid.Empty;
        // Without a usable subject id the command does nothing.
        if (subjectId.IsNullOrEmpty())
        {
            return;
        }

        var planId = GuidHelper.New().ToUidEx();
        // New ids are drawn again while PlanTasks treats them as a base id, so a new plan never
        // gets one.
        while (PlanTasks.IsBaseID(planId))
        {
            planId = Uid.NewGuid();
        }

        var uow = uowManager.GetUoW();
        var plan = new PlanReason
        {
            Id = planId,
            SubjectId = subjectId,
            From = systemClock.LdToday()
        };
        uow.DoE.AddEntity(plan);
        var prs = await uowManager.DoA.GetDataObjectRepository<PlanReason>().GetDataObjects(subjectId);
        // Without existing plans the sort starts at SortDistance; otherwise it is placed SortDistance
        // above the highest existing sort value.
        plan.Sort = prs is null || prs.Length == 0 ? PlanReason.SortDistance : prs.Max(x => x.Sort) + PlanReason.SortDistance;

        await planEditStrategy.Edit(uow, planId);
    }
}
