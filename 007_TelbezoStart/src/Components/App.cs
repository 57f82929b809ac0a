using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telbezo.Start.Components;

/// <summary>
/// Root document of the start portal. The base href "/start/" makes relative links resolve under
/// the portal's path; its routes carry /start themselves, so its static files lie in wwwroot/start/.
/// </summary>
public class App : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
		builder.OpenElement(1, "html");
		builder.AddAttribute(2, "lang", "de");
		builder.OpenElement(3, "head");
		builder.AddMarkupContent(4, "<meta charset=\"utf-8\">\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\n    <meta name=\"color-scheme\" content=\"light only\">\n    <base href=\"/start/\">\n    <link rel=\"stylesheet\" href=\"css/site.css\">\n    <link rel=\"icon\" type=\"image/svg+xml\" href=\"telbezo.svg\">\n    ");
		builder.OpenComponent<HeadOutlet>(5);
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(6, "\n\n");
		builder.OpenElement(7, "body");
		builder.OpenComponent<Routes>(8);
		builder.CloseComponent();
		// htmx runs the hx-on:click of the launch page
		builder.AddMarkupContent(9, "\n    <script src=\"js/htmx.min.js\" defer></script>\n");
		builder.CloseElement();
		builder.CloseElement();
	}
}
