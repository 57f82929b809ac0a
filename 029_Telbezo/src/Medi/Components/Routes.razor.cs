/*
 * Routes requests through the Blazor Router over the Program assembly. For a matched route, htmx
 * partial requests (as judged by HtmxHelper.IsHtmxPartial on the cascading HttpContext) render
 * only the page component through DynamicComponent. All other requests render through RouteView
 * inside MainLayout.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Telbezo.Medi.Components.Layout;
using Telbezo.Medi.Helpers;
using System.Reflection;
using RouteData = Microsoft.AspNetCore.Components.RouteData;

namespace Telbezo.Medi.Components;

public class Routes : ComponentBase
{
    /// <summary>
    /// Supplied as a cascading value during server rendering and read inside the Found fragment for
    /// each matched route.
    /// </summary>
    [CascadingParameter]
    private HttpContext HttpContext { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.Router>(0);

        __builder.AddComponentParameter(1, "AppAssembly", typeof(Program).Assembly);

        __builder.AddAttribute(
            2,
            "Found",
            (RenderFragment<RouteData>)(routeData => __builder2 =>
            {
                if (HtmxHelper.IsHtmxPartial(HttpContext))
                {
                    __builder2.OpenComponent<DynamicComponent>(3);
                    __builder2.AddComponentParameter(4, "Type", routeData.PageType);
                    // Route values are copied into a dictionary for DynamicComponent. Every key
                    // must name a parameter declared on the page type.
                    __builder2.AddComponentParameter(
                        5,
                        "Parameters",
                        routeData.RouteValues.ToDictionary(kv => kv.Key, kv => kv.Value)
                    );
                    __builder2.CloseComponent();
                    // Returning here skips RouteView, so partial responses carry no layout.
                    return;
                }

                __builder2.OpenComponent<RouteView>(6);
                __builder2.AddComponentParameter(7, "RouteData", routeData);
                __builder2.AddComponentParameter(8, "DefaultLayout", typeof(MainLayout));
                __builder2.CloseComponent();
            }
            )
        );

        __builder.CloseComponent();
    }
}
