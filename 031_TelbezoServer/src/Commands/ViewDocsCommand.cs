/*
 * Opens a modal image viewer for one page of a subject text. It builds a relative "./stimages/..."
 * URL from the "subjecttextid", "hash2" and "page" arguments and passes it as content to
 * SubjectTextImageComponent. The dialog offers only Ok, and an overlay click can close it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Infrastructure.XReport;
using Telbezo.Server.Components;

namespace Telbezo.Server.Commands
{
    public class ViewDocsCommand : IXReportCommand
    {
        private readonly IDialogService dialogService;

        public ViewDocsCommand(IDialogService dialogService)
        {
            this.dialogService = dialogService;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            var parms = new DialogParameters
            {
                Title = $"Bild",
                Modal = true,
                PrimaryAction = "Ok",
                PrimaryActionEnabled = true,
                SecondaryAction = "",
                SecondaryActionEnabled = false,
                PreventDismissOnOverlayClick = false,
            };

            // Keys are matched case-insensitively and the first match wins. A missing key yields
            // an empty string.
            string Get(string name) => args.Where(x => string.Equals(name, x.Key, StringComparison.OrdinalIgnoreCase)).Select(x => x.Value).FirstOrDefault() ?? string.Empty;
            int GetInt(string name)
            {
                var v = Get(name);
                // A missing or non-numeric page becomes 0.
                return v != null && int.TryParse(v, out var i) ? i : 0;
            }

            // With subjecttextid=abc, hash2=h and page=2, the result is
            // "./stimages/abc?hash2=h&page=2&size=1".
            string tail = $"./stimages/{Get("subjecttextid")}?hash2={Get("hash2")}&page={GetInt("page")}&size=1";

            // The dialog result is not awaited, so the command completes once the dialog is shown.
            await dialogService.ShowDialogAsync<SubjectTextImageComponent>(tail, parms);
        }
    }
}
