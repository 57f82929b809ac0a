using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;

namespace Telbezo.Data.Views.Components;

/// <summary>
/// Root document of the views. The base href is the request's path base (Hosting:VirtualPath, e.g.
/// "/views/"), so the pages' relative links (lib/htmx.min.js, ./stimages/...) resolve under it.
/// </summary>
public class App : ComponentBase
{
	[CascadingParameter]
	public HttpContext? HttpContext { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
		builder.OpenElement(1, "html");
		builder.AddAttribute(2, "lang", "de");
		builder.OpenElement(3, "head");
		builder.AddMarkupContent(4, "<meta charset=\"utf-8\">\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\n    ");
		builder.OpenElement(5, "base");
		builder.AddAttribute(6, "href", $"{HttpContext?.Request.PathBase}/");
		builder.CloseElement();
		builder.OpenComponent<HeadOutlet>(7);
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenElement(8, "body");
		builder.OpenComponent<Routes>(9);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
	}
}
