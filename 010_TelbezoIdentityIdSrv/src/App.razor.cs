/*
 * Renders the app's whole HTML page as a component: BuildRenderTree writes the doctype and the
 * html element, and RenderHead then RenderBody fill that element in order. Link and script tags
 * come from two helpers that take a base sequence number and may use the next two after it. Asset
 * URLs are looked up through the component's Assets collection rather than written out.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telbezo.Identity.IdSrv;

public class App : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Sequence numbers must stay unique and fixed for render diffing: the head uses 3 to 15
		// and the body 16 to 29.
		builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
		builder.OpenElement(1, "html");
		builder.AddAttribute(2, "lang", "de");
		RenderHead(builder);
		builder.AddMarkupContent(16, "\n\n");
		RenderBody(builder);
		builder.CloseElement();
	}

	private void RenderHead(RenderTreeBuilder builder)
	{
		builder.OpenElement(3, "head");
		// The base href makes relative URLs such as telbezo.svg resolve under /idsrv2/.
		builder.AddMarkupContent(4, "<meta charset=\"utf-8\">\n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">\n    <meta name=\"color-scheme\" content=\"light only\">\n    <base href=\"/idsrv2/\">\n    \n    ");
		AddStylesheet(builder, 5, Assets["css/site.css"]);
		builder.AddMarkupContent(8, "\n    ");
		AddStylesheet(builder, 9, Assets["Telbezo.Identity.IdSrv.styles.css"]);
		builder.AddMarkupContent(12, "\n    ");
		builder.OpenComponent<ImportMap>(13);
		builder.CloseComponent();
		builder.AddMarkupContent(14, "\n    <link rel=\"icon\" type=\"image/svg+xml\" href=\"telbezo.svg\">\n\n    ");
		builder.OpenComponent<HeadOutlet>(15);
		builder.CloseComponent();
		builder.CloseElement();
	}

	private void RenderBody(RenderTreeBuilder builder)
	{
		builder.OpenElement(17, "body");
		builder.OpenComponent<Routes>(18);
		builder.CloseComponent();
		builder.AddMarkupContent(19, "\n\n    ");
		// The Blazor script loads without defer, while the htmx scripts are deferred and run in
		// document order after parsing.
		AddScript(builder, 20, Assets["_framework/blazor.web.js"], false);
		builder.AddMarkupContent(22, "\n    ");
		AddScript(builder, 23, Assets["js/htmx.min.js"], true);
		builder.AddMarkupContent(26, "\n    ");
		AddScript(builder, 27, Assets["js/htmx-blazor.js"], true);
		builder.CloseElement();
	}

	private static void AddStylesheet(RenderTreeBuilder builder, int sequence, string href)
	{
		builder.OpenElement(sequence, "link");
		builder.AddAttribute(sequence + 1, "rel", "stylesheet");
		builder.AddAttribute(sequence + 2, "href", href);
		builder.CloseElement();
	}

	private static void AddScript(RenderTreeBuilder builder, int sequence, string src, bool deferred)
	{
		builder.OpenElement(sequence, "script");
		builder.AddAttribute(sequence + 1, "src", src);
		// Without defer only sequence and sequence+1 are used, though callers still reserve
		// sequence+2.
		if (deferred)
		{
			builder.AddAttribute(sequence + 2, "defer");
		}
		builder.CloseElement();
	}
}
