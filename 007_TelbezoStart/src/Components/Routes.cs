using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Telbezo.Start.Components;

/// <summary>
/// Routes to the pages of this assembly. The pages carry their own [Authorize] attributes, which
/// the endpoint routing enforces before rendering, so a plain RouteView is enough.
/// </summary>
public class Routes : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<Router>(0);
		builder.AddComponentParameter(1, "AppAssembly", typeof(App).Assembly);
		builder.AddAttribute(2, "Found", (RenderFragment<Microsoft.AspNetCore.Components.RouteData>)(routeData => found =>
		{
			found.OpenComponent<RouteView>(3);
			found.AddComponentParameter(4, "RouteData", routeData);
			found.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
