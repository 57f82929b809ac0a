/*
 * Builds the outer HTML page. When HtmxHelper.IsHtmxPartial reports an htmx partial request for
 * the current HttpContext, it renders only the Routes output, so htmx gets a fragment to swap into
 * the page it already has. Otherwise it renders the full document: a head with meta tags, base
 * href, stylesheet, import map, favicon and HeadOutlet, then Routes in the body, followed by the
 * Blazor and htmx scripts.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Telbezo.Medi.Helpers;

namespace Telbezo.Medi.Components
{
    public class App : ComponentBase
    {
        /// <summary>
        /// Supplied as a cascading value during server rendering; the htmx check reads the current
        /// request from it.
        /// </summary>
        [CascadingParameter]
        private HttpContext HttpContext { get; set; } = null!;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (HtmxHelper.IsHtmxPartial(HttpContext))
            {
                __builder.OpenComponent<Routes>(0);
                __builder.CloseComponent();
                return; // early return for HTMX - no <html><head>
            }

            __builder.AddMarkupContent(1, "<!DOCTYPE html>\r\n");
            __builder.OpenElement(2, "html");
            __builder.AddAttribute(3, "lang", "de");
            __builder.OpenElement(4, "head");
            // The htmx-config meta stops htmx from swapping responses with status 204, 304 or any
            // 4xx/5xx. The base href makes relative URLs such as favicon.png, the script paths and
            // hx-post targets resolve under /medi/.
            __builder.AddMarkupContent(5, "<meta charset=\"utf-8\">\r\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\r\n    <meta name=\"htmx-config\" content='{\"noSwap\":[204,304,\"4xx\",\"5xx\"]}'>\r\n    <base href=\"/medi/\">\r\n    ");
            __builder.OpenElement(6, "link");
            __builder.AddAttribute(7, "rel", "stylesheet");
            // Assets maps the logical path to the published asset URL, which may carry a
            // fingerprint.
            __builder.AddAttribute(8, "href", Assets["css/site.css"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(9, "\r\n    ");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.ImportMap>(10);
            __builder.CloseComponent();
            __builder.AddMarkupContent(11, "\r\n    <link rel=\"icon\" type=\"image/png\" href=\"favicon.png\">\r\n    ");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.HeadOutlet>(12);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(13, "\r\n\r\n");
            __builder.OpenElement(14, "body");
            __builder.OpenComponent<Routes>(15);
            __builder.CloseComponent();
            __builder.AddMarkupContent(16, "\r\n    <script src=\"_framework/blazor.web.js\"></script>\r\n    ");
            __builder.OpenElement(17, "script");
            // defer runs htmx and the bridge script after parsing, in the order they appear.
            __builder.AddAttribute(18, "defer");
            __builder.AddAttribute(19, "src", Assets["js/htmx.min.js"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n    ");
            __builder.OpenElement(21, "script");
            __builder.AddAttribute(22, "defer");
            __builder.AddAttribute(23, "src", Assets["js/htmx-blazor.js"]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
