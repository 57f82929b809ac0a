using Telbezo.Infrastructure.XReport;

namespace Telbezo.Infrastructure.Navigation;

/// <summary>
/// Implemented by displays whose content is identified by an XReportUri.
/// </summary>
public interface IWebBrowserDisplay
{
    /// <summary>
    /// Unique URI identifying URL and everything related (scopes)
    /// </summary>
    XReportUri                                        XReportUri { get; }
}
