namespace Telbezo.Module.Administration.PdfReport.ClientListPdfReportProviderView;

/// <summary>
/// Settings of the ClientListPdfReportProvider on the print screen (view context "XPdfReport").
/// </summary>
public partial class XPdfReport
{
    public XPdfReport()
    {
        InitializeComponent();
    }
}
