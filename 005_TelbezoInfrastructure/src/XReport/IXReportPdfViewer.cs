/*
 * Viewer that loads content from a URL, a PDF query or HTML bytes.
 */
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.XReport;

public interface IXReportPdfViewer
{
    Task View( string url );
    Task Load( Data.Cqrs.IPdfQuery query );
    Task LoadHtml( byte[] data );
}
