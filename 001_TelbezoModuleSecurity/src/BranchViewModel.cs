/*
 * Shows the branches view as an HTML report whose address is the signed-in principal's endpoint
 * followed by "/views/branches". The address is set once from the constructor and built again
 * after each report command, with the status watch shown busy while that runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Security;

public class BranchViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
{
    private readonly IAuthenticationContext _authenticationContext;

    public BranchViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, IAuthenticationContext authenticationContext)
        : base(webBrowserProxy, xReportCommandProvider)
    {
        _authenticationContext = authenticationContext;
        SetXReport();
    }

    XReportUri IWebBrowserDisplay.XReportUri => base.XReportUri;

    private async Task SetXReport()
    {
        // The endpoint comes from the principal on every call, so a changed endpoint is picked up
        // on the next refresh.
        string uri = (await _authenticationContext.GetPrincipal()).Endpoint + "/views/branches";
        SetXReport(new XReportUri(new Uri(uri)));
    }

    protected override void AfterInvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
    {
        base.StatusWatch.SetBusy(SetXReport(), "setXReport");
    }
}
