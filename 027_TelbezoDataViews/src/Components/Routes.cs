using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Telbezo.Data.Views.Components.Layout;

namespace Telbezo.Data.Views.Components;

/// <summary>
/// Routes to the pages of this assembly; a page without its own layout gets BaseLayout. The pages
/// carry [Authorize], which the endpoint routing enforces before rendering.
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
			found.AddComponentParameter(5, "DefaultLayout", typeof(BaseLayout));
			found.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
