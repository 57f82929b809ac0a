/*
 * Report command that changes the order of a subject's plans through a dialog. It parses
 * subjectid, loads the sorting dialog model with a new unit of work, commits on Ok and rolls back
 * on any other result.
 */
using System.Threading.Tasks;
using Telbezo.Data.UnitOfWork;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.XReport;
using Telbezo.Infrastructure.Dialog;
using System;
using Telbezo.Data;
using System.Collections.Generic;

namespace Telbezo.Module.Care
{
public class SortPlansCommand : IXReportCommand
    {
    private readonly IUnitOfWorkManager _uowManager;
    private readonly IDialogManager _dialogManager;
    private readonly Func<PlanSortingViewModel> _planMovingViewModel;

    public SortPlansCommand(IUnitOfWorkManager uowManager, IDialogManager dialogManager, Func<PlanSortingViewModel> planSortingViewModelFactory)
        {
        _uowManager = uowManager;
        _dialogManager = dialogManager;
        _planMovingViewModel = planSortingViewModelFactory;
        }

    public async Task ExecuteAsync(Dictionary<string, string> args)
        {
        // An absent subjectid key gives Uid.Empty, and the command then returns early.
        Uid subjectId = args.TryGetValue("subjectid", out var prop) ? Uid.Parse(prop) : Uid.Empty;
        if (subjectId.IsNullOrEmpty())
            return;
        var uow = _uowManager.GetUoW();
        var vm = _planMovingViewModel();
        await vm.Load(uow,subjectId);

        // The unit of work given to the dialog model is committed only when the user answers Ok.
        if (await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "Sortierung ändern") == DialogResult.Ok)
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
