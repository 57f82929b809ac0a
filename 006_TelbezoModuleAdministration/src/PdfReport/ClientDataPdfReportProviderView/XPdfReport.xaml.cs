namespace Telbezo.Module.Administration.PdfReport.ClientDataPdfReportProviderView;

/// <summary>
/// Settings of the ClientDataPdfReportProvider on the print screen (view context "XPdfReport").
/// </summary>
public partial class XPdfReport
{
    public XPdfReport()
    {
        InitializeComponent();
    }
}
