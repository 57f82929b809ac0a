/*
 * Renders a sticky top navigation bar with three NavLink buttons: an arrow back to the app root, a
 * logout link and an LP link. Each one is highlighted with btn-active when the current address
 * matches it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace Telbezo.Server.Shared;

public class UserHeader : ComponentBase
{
    /// <summary>
    /// Prefixes a slug with user/, so lp becomes user/lp and the rendered href becomes
    /// /app/user/lp/.
    /// </summary>
    private static string GetHRef(string slug)
    {
        return $"user/{slug}";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "sticky top-0 z-50 bg-white");
        builder.OpenElement(2, "nav");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "flex");

        builder.OpenComponent<NavLink>(5);
        // class and href are not NavLink's own parameters; NavLink passes such extra attributes
        // through to the anchor it renders.
        builder.AddComponentParameter(6, "class", "btn btn-xs sm:btn-sm btn-outline");
        builder.AddComponentParameter(7, "href", "/app/");
        builder.AddComponentParameter(8, "ActiveClass", "btn-active");
        // Exact matching keeps the root link from counting as active on every page under /app/,
        // which the default prefix match would do.
        builder.AddComponentParameter(9, "Match", NavLinkMatch.All);
        // The child content is a RenderFragment holding the arrow icon as static SVG markup.
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(11, "<svg class=\"w-6 h-6\" fill=\"none\" stroke=\"currentColor\" viewBox=\"0 0 24 24\" xmlns=\"http://www.w3.org/2000/svg\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M10 19l-7-7m0 0l7-7m-7 7h18\"></path></svg>")));
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n\r\n            ");

        // With no Match setting, this link uses prefix matching and stays highlighted on any
        // address that starts with its href.
        builder.OpenComponent<NavLink>(13);
        builder.AddComponentParameter(14, "class", "btn btn-xs sm:btn-sm btn-outline ml-px sm:ml-1");
        // Resolves to /app/user/logout/ through GetHRef.
        builder.AddComponentParameter(15, "href", $"/app/{GetHRef("logout")}/");
        builder.AddComponentParameter(16, "ActiveClass", "btn-active");
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(18, "<div class=\"text-xl4 text-center\">Logout</div>\r\n                <div class=\"text-xs gray-700 -mt-1\"></div>")));
        builder.CloseComponent();
        builder.AddMarkupContent(19, "\r\n\r\n            ");

        builder.OpenComponent<NavLink>(20);
        builder.AddComponentParameter(21, "class", "btn btn-xs sm:btn-sm btn-outline ml-px sm:ml-1");
        builder.AddComponentParameter(22, "href", $"/app/{GetHRef("lp")}/");
        builder.AddComponentParameter(23, "ActiveClass", "btn-active");
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(25, "<div class=\"text-xl4 w-8 text-center\">LP</div>\r\n                <div class=\"text-xs gray-700 -mt-1\"></div>")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
