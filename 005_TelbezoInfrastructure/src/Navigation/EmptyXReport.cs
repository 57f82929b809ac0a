/*
 * A browser display with no event aggregator whose report address is a new blank-page XReportUri
 * on each read.
 */
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Infrastructure.Navigation
{
    public class EmptyXReport : IWebBrowserDisplay
    {
        public object WebBrowserProxy { get; set; }

        public object EventAggregator { get { return null; } }
        public XReportUri XReportUri => new XReportUri(new System.Uri("about:blank"));
    }
}
