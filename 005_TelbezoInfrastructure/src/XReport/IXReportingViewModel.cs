using System.Threading.Tasks;

namespace Telbezo.Infrastructure.XReport;

public interface IXReportingViewModel
{
    /// <summary>
    /// Sets the xReport.domain of the module. Xr-UserTemplates of lower level modules must be added, but also for other modules. X-Tool removes templates which are already set in the data set but whose xr-domains does not match to one of currently added XrTemplateInfo.
    /// </summary>
    Task SetDomain( string xReportDomain );
}
