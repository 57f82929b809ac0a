/*
 * Report command that removes a subject's plan after confirmation. It reads the subject id from
 * the arguments and loads the removal dialog model with a fresh unit of work. It commits that unit
 * only if the user answers Ok; any other result rolls it back.
 */
using System.Threading.Tasks;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.XReport;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Data;
using System.Collections.Generic;
using System;

namespace Telbezo.Module.Care
{
public class RemovePlanCommand : IXReportCommand
    {
    private readonly IUnitOfWorkManager _uowManager;
    private readonly IDialogManager _dialogManager;
    private readonly Func<PlanRemovingViewModel> _planRemovingViewModelFactory;

    public RemovePlanCommand(IUnitOfWorkManager uowManager, IDialogManager dialogManager, Func<PlanRemovingViewModel> planRemovingViewModelFactory)
        {
        _uowManager = uowManager;
        _dialogManager = dialogManager;
        _planRemovingViewModelFactory = planRemovingViewModelFactory;
        }

    public async Task ExecuteAsync(Dictionary<string, string> args)
        {
        // An absent subjectid key gives Uid.Empty, so the command returns without doing anything.
        Uid subjectId = args.TryGetValue("subjectid", out var prop) ? Uid.Parse(prop) : Uid.Empty;
        if (subjectId.IsNullOrEmpty())
            return;
        var uow = _uowManager.GetUoW();
        var vm = _planRemovingViewModelFactory();
        await vm.Load(uow, subjectId);

        // Only Ok commits; every other dialog result rolls back.
        if (await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "löschen") == DialogResult.Ok)
            {
            await uow.DoE.CommitAsync();
            }
        else
            {
            uow.DoE.Rollback();

            }
        }
    }
}
