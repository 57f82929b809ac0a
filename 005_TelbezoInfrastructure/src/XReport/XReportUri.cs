/*
 * Holds a Uri and returns it unchanged through GetUri.
 */
namespace Telbezo.Infrastructure.XReport;

public class XReportUri
{
    private Uri _uri;

    public XReportUri(Uri uri)
    {
        _uri = uri;
    }

    public Uri GetUri()
    {
        return _uri;
    }
}
