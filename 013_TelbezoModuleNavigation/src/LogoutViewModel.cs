/*
 * Browser display that loads the logout view of the authenticated endpoint. The constructor starts
 * Init without awaiting it, so the report is set only once the principal arrives, and no report is
 * set if there is no principal. For an endpoint E, the loaded address is E followed by
 * "/views/logout".
 */
using System.Threading.Tasks;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;
using Telbezo.Common.Session;

namespace Telbezo.Module.Navigation;

public class LogoutViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
{
    private readonly IAuthenticationContext _authenticationContext;

    public LogoutViewModel(
        IXReportCommandProvider xReportCommandProvider,
        IWebBrowserProxy webBrowserProxy,
        IAuthenticationContext authenticationContext)
        : base(
            webBrowserProxy,
            xReportCommandProvider)
    {
        _authenticationContext = authenticationContext;
        Init();
    }

    private async Task Init()
    {
        var cp = await _authenticationContext.GetPrincipal();
        if (cp is not null)
        {
            var uri = cp.Endpoint + "/views/logout";
            SetXReport(new XReportUri(new System.Uri(uri)));
        }
    }

    /// <summary>
    /// The explicit interface member forwards to the base class's XReportUri.
    /// </summary>
    XReportUri? IWebBrowserDisplay.XReportUri => XReportUri;
}
