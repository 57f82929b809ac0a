/*
 * Navigates to a subject's signing page. It reads "subjectid" and an optional "date" argument and
 * turns the date into a whole-day offset from today. A missing subject gives Uid.Empty, and a
 * missing or unparsable date gives today, which is offset 0.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Commands
{
    public class SignCommand : IXReportCommand
    {
        private readonly NavigationManager navigationManager;

        public SignCommand(NavigationManager navigationManager)
        {
            this.navigationManager = navigationManager;
        }

        public Task ExecuteAsync(Dictionary<string, string> args)
        {
            var id = args.TryGetValue("subjectid", out var id2)
                ? Uid.Parse(id2)
                : Uid.Empty;
            var dt = args.TryGetValue("date", out var dtStr) && DateTimeHelper.Parse(dtStr, out var dt2) ? dt2 : DateTime.Today;

            // if date is today, ids will be for the current signing period.
            var dayOffset = ((int)dt.Subtract(DateTime.Today).TotalDays).ToString();

            // The call passes forceLoad false and replace false, so it is a client-side navigation
            // that adds a history entry.
            navigationManager.NavigateTo($"subject/{id.ToGuidString()}/signing/{dayOffset}", false, false);
            return Task.CompletedTask;
        }
    }
}
