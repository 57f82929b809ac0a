/*
 * Shows the plan tasks of the subject from the "subjectid" argument in an OK/Cancel dialog, then
 * commits or rolls back the unit of work they were loaded into.
 */
using Telbezo.Data;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care;

public class EditTasksCommand(IUnitOfWorkManager uowManager, IDialogManager dialogManager,
    Func<PlanTasksViewModel> planTasksViewModelFactory) : IXReportCommand
{
    public async Task ExecuteAsync(Dictionary<string, string> args)
    {
        var subjectId = args.TryGetValue("subjectid", out var argstr2) ? Uid.Parse(argstr2) : Uid.Empty;
        if (subjectId.IsNullOrEmpty())
        {
            return;
        }

        var uow = uowManager.GetUoW();
        var vm = planTasksViewModelFactory.Invoke();
        await vm.Load(uow, subjectId);
        var result = await dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "Maßnahmen zuordnen",
            DialogResult.Ok, DialogResult.Cancel);

        // Only Ok commits; Cancel or any other result rolls back whatever is pending in the unit
        // of work.
        if (result == DialogResult.Ok)
        {
            await uow.DoE.CommitAsync();
        }
        else
        {
            uow.DoE.Rollback();
        }
    }
}
