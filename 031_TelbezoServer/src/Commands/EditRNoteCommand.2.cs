using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.XReport;
using Telbezo.Server.Components;
using Microsoft.AspNetCore.Components;

namespace Telbezo.Server.Commands
{
    /// <summary>
    /// Report command that opens an edit dialog for one report entry and commits or rolls back the
    /// unit of work depending on how the dialog closes.
    /// </summary>
    public class EditRNoteCommand : IXReportCommand
    {
        private readonly IUnitOfWorkManager unitOfWorkManager;
        private readonly IDialogService dialogService;
        private readonly NavigationManager navigationManager;

        public EditRNoteCommand(IUnitOfWorkManager unitOfWorkManager,
            IDialogService dialogService,
            NavigationManager navigationManager)
        {
            this.unitOfWorkManager = unitOfWorkManager;
            this.dialogService = dialogService;
            this.navigationManager = navigationManager;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            // A missing or unparsable "id" becomes Guid.Empty, which the empty check below turns
            // into an early return without opening any dialog.
            var g = args.TryGetValue("id", out var id)
                    && Guid.TryParse(id, out var rnoteGuid)
                ? rnoteGuid
                : Guid.Empty;

            var uid = g.ToUidEx();
            if (uid.IsNullOrEmpty())
            {
                return;
            }

            var uow = unitOfWorkManager.GetUoW();
            var o = await uow.DoE.GetDataObjectRepository<RNote>().GetDataObjectById(uid);

            var parms = new DialogParameters
            {
                Title = $"Bericht ändern",
                Modal = true,
                PrimaryAction = "Ok",
                PrimaryActionEnabled = true,
                SecondaryAction = "Abbruch",
                SecondaryActionEnabled = true,
                PreventDismissOnOverlayClick = true,
                PreventScroll = true,
            };

            // The loaded entry itself is handed to the dialog, so edits land on the tracked object
            // and only the commit below persists them.
            var reference = await dialogService.ShowDialogAsync<RNoteEditComponent>(o, parms);

            var result = await reference.Result;
            if (!result.Cancelled)
            {
                await uow.DoE.CommitAsync();
                // Forced reload so the report page rebuilds from the committed data.
                navigationManager.NavigateTo(navigationManager.Uri, true);
            }
            else
            {
                // Discards whatever the dialog changed on the tracked entry when the user cancels.
                uow.DoE.Rollback();
            }
        }
    }
}
