/*
 * Code-behind for the reporting view; its constructor only loads the XAML-defined components.
 */
namespace Telbezo.Infrastructure.XReport;

public partial class XReportingView
{
    public XReportingView() => InitializeComponent();
}
