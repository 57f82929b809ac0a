using Telbezo.Common.Session;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care.Code;

/// <summary>
/// The standard tasks page of the care module, offered with the service codes of the Fensavio
/// module.
/// </summary>
public class StandardTaskAndLVViewModel(IXReportCommandProvider xReportCommandProvider, IWebBrowserProxy webBrowserProxy, IAuthenticationContext authenticationContext)
    : StandardTasksViewModel(xReportCommandProvider, webBrowserProxy, authenticationContext);
