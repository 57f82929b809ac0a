/*
 * Soft-deletes an RNote after the user confirms. It parses "id" as a GUID, loads the note through
 * a unit of work and shows its keyword in a yes/no confirmation. On confirmation it sets IsDeleted
 * and may shorten the note's date range relative to the clock's LdToday. It then commits and fully
 * reloads the current page. A cancelled confirmation ends the command with nothing further done.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Commands
{
    public class RemoveRNoteCommand : IXReportCommand
    {
        private readonly IUnitOfWorkManager unitOfWorkManager;
        private readonly IDialogService dialogService;
        private readonly NavigationManager navigationManager;
        private readonly ISystemClock systemClock;

        public RemoveRNoteCommand(IUnitOfWorkManager unitOfWorkManager, IDialogService dialogService, NavigationManager navigationManager, ISystemClock systemClock)
        {
            this.unitOfWorkManager = unitOfWorkManager;
            this.dialogService = dialogService;
            this.navigationManager = navigationManager;
            this.systemClock = systemClock;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            // A missing key or a value that is not a GUID falls back to Guid.Empty.
            var g = args.TryGetValue("id", out var id)
                    && Guid.TryParse(id, out var rnoteGuid)
                ? rnoteGuid
                : Guid.Empty;

            var uid = g.ToUidEx();

            var uow = unitOfWorkManager.GetUoW();
            var rnote = await uow.DoE.GetDataObjectRepository<RNote>().GetDataObjectById(uid);

            // The keyword is shown in quotes inside the confirmation text so the user can tell
            // which note is meant.
            var msg = rnote.GetKeyword();

            var dialogMessage = $"Wollen Sie den Bericht {Environment.NewLine}{Environment.NewLine}'{msg}'{Environment.NewLine}{Environment.NewLine} wirklich löschen?";

            var reference = await dialogService.ShowConfirmationAsync(dialogMessage, "Ja", "Nein", "Bericht löschen");
            var result = await reference.Result;
            // Only a non-cancelled result from the confirmation leads to deletion.
            if (!result.Cancelled)
            {
                rnote.IsDeleted = true;
                // Trimming applies only to notes that span more than one calendar day and end
                // after today. For example, From yesterday and To next week gives To = today,
                // while From tomorrow and To next week gives To = From. Single-day notes and notes
                // ending today or earlier keep their range.
                if (rnote.From.Date != rnote.To.Date && rnote.To > systemClock.LdToday())
                {
                    if (rnote.From > systemClock.LdToday())
                    {
                        rnote.To = rnote.From;
                    }
                    else
                    {
                        rnote.To = systemClock.LdToday();
                    }
                }
                // Commit comes before the reload, so the reloaded page reflects the deletion.
                await uow.DoE.CommitAsync();
                navigationManager.NavigateTo(navigationManager.Uri, true);
            }
        }
    }
}
