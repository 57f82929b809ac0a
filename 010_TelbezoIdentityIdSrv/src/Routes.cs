/*
 * Renders a Router over this assembly's routable components, showing each matched page through a
 * RouteView with its route data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Telbezo.Identity.IdSrv;

/// <summary>Routes to the pages of this assembly (login pages of wellatia and bravizo).</summary>
public class Routes : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The numbers are the render tree sequence numbers; they must stay constant for each call
        // site.
        builder.OpenComponent<Router>(0);
        builder.AddComponentParameter(1, nameof(Router.AppAssembly), typeof(Program).Assembly);
        // No layout is passed to RouteView, so pages render with only the layout they declare
        // themselves.
        builder.AddComponentParameter(2, nameof(Router.Found), (RenderFragment<Microsoft.AspNetCore.Components.RouteData>)(routeData => b =>
        {
            b.OpenComponent<RouteView>(0);
            b.AddComponentParameter(1, nameof(RouteView.RouteData), routeData);
            b.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
