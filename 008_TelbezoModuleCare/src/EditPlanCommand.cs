/*
 * Opens the plan given by the "id" argument through the same edit strategy that CreatePlanCommand
 * uses, in a unit of work from the manager.
 */
using Telbezo.Data;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care;

public class EditPlanCommand(IUnitOfWorkManager uowManager, PlanEditStrategy planEditStrategy)
    : IXReportCommand
{
    public async Task ExecuteAsync(Dictionary<string, string> args)
    {
        var id = args.TryGetValue("id", out var argstr) ? Uid.Parse(argstr) : Uid.Empty;
        if (id.IsNullOrEmpty())
        {
            return;
        }

        var uow = uowManager.GetUoW();
        await planEditStrategy.Edit(uow, id);
    }
}
