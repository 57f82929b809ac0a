/*
 * Shows the StandardTasks web view from the logged-in user's server in the embedded browser and
 * offers to print it.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Common.UI;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care;

public class StandardTasksViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
{
    private readonly IAuthenticationContext _authenticationContext;

    public StandardTasksViewModel(
        IXReportCommandProvider xReportCommandProvider,
        IWebBrowserProxy webBrowserProxy,
        IAuthenticationContext authenticationContext) : base(webBrowserProxy, xReportCommandProvider)
    {
        _authenticationContext = authenticationContext;
        // Load is started without being awaited, so the constructor returns before the report
        // address is set.
        Load();
        // Adds a print action labelled "drucken" to the screen decorations.
        ScreenDecorations.AddDecorations(new ScreenDecorationForActionCommand("print", ActionCommand.CreateSync("drucken", Print)));
    }

    private async Task Load()
    {
        using (StatusWatch.SetBusy("Load"))
        {
            // Any earlier report is cleared while the principal is being fetched.
            SetXReport(null);

            var login = await _authenticationContext.GetPrincipal();
            // The address is the principal's endpoint plus "/views/StandardTasks".
            var uriString = login.Endpoint + "/views/StandardTasks";
            SetXReport(new XReportUri(new Uri(uriString)));
        }
    }

    private void Print()
    {
        WebBrowserProxy.Print();
    }

    XReportUri IWebBrowserDisplay.XReportUri => XReportUri;
}
