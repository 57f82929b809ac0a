using Microsoft.AspNetCore.Http;

namespace Telbezo.Medi.Helpers;

public static class HtmxHelper
{
    /// <summary>
    /// True for a request sent by htmx to swap a fragment (HX-Request header), except a history
    /// restore, which needs the full page.
    /// </summary>
    public static bool IsHtmxPartial(this HttpContext? context) =>
        context is not null
        && context.Request.Headers["HX-Request"] == "true"
        && context.Request.Headers["HX-History-Restore-Request"] != "true";
}
