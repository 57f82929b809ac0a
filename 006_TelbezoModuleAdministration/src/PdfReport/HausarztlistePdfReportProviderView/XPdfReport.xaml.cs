namespace Telbezo.Module.Administration.PdfReport.HausarztlistePdfReportProviderView;

/// <summary>
/// Settings of the HausarztlistePdfReportProvider on the print screen (view context "XPdfReport").
/// </summary>
public partial class XPdfReport
{
    public XPdfReport()
    {
        InitializeComponent();
    }
}
