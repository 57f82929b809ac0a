/*
 * Turns a report command's arguments into a navigation: the subject id and an optional date are
 * read from the argument dictionary, and the date becomes a day offset from today that selects the
 * subject's csv view.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Commands
{
    public class ChangeSigningViewCommand : IXReportCommand
    {
        private NavigationManager _navigationManager;

        public ChangeSigningViewCommand(NavigationManager navigationManager)
        {
            _navigationManager = navigationManager;
        }

        public Task ExecuteAsync(Dictionary<string, string> args)
        {
            Data.Uid uid = args.TryGetValue("subjectid", out string? subid) ? Data.Uid.Parse(subid ) : Data.Uid.Empty;

            DateTime date = args.TryGetValue("date", out string? dateArg) ? (DateTimeHelper.Parse(dateArg, out DateTime d) ? d : DateTime.Today) :  DateTime.Today;

            // The offset counts whole days from today, e.g. a date one day before today gives -1;
            // a missing or unparsable date gives 0.
            int day = (int)date.Subtract(DateTime.Today).TotalDays;

            _navigationManager.NavigateTo($"subject/{uid.ToGuidString()}/doku/csv/{day}", false, false);

            return Task.CompletedTask;
        }
    }
}
