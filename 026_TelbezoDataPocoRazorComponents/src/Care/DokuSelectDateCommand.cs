/*
 * Handles a report command that takes a "date" argument in dd-MM-yyyy form and reloads the current
 * page at a "/doku/{offset}" address, where the offset is the number of days from today. A missing
 * or unparsable date leaves navigation untouched, and so does a URI with no "/doku" after its
 * first character.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class DokuSelectDateCommand : IXReportCommand
{
    private NavigationManager _navigationManager;

    public DokuSelectDateCommand(NavigationManager navigationManager)
    {
        _navigationManager = navigationManager;
    }

    public Task ExecuteAsync(Dictionary<string,string> args)
    {
        var date1 = args.TryGetValue("date", out var ods)
            && DateTime.TryParseExact(ods, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d1) ? d1 : (DateTime?)null;

        if (!date1.HasValue) return Task.CompletedTask;
        
        var inputurl = _navigationManager.Uri; 
        var halturl = inputurl.LastIndexOf("/doku",System.StringComparison.OrdinalIgnoreCase);
        if (halturl > 0)
        {
            // Both dates fall at midnight, so a date three days before today gives -3 and the
            // target ends in "/doku/-3"; the last "/doku" and everything after it are replaced.
            var timeOffset = (int)date1.Value.Subtract(DateTime.Today).TotalDays;
            var result = inputurl[..halturl] + $"/doku/{timeOffset}";
            _navigationManager.NavigateTo(result, true);
        }
        return Task.CompletedTask;
    }
}
