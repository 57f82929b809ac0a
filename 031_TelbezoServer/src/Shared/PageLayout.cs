/*
 * The shared frame of the header-only layouts: a container div holding the header component, then
 * the page body inside a main element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Server.Shared;

/// <summary>
/// A layout's frame: header component, then the page body.
/// </summary>
internal static class PageLayout
{
    /// <summary>
    /// THeader is opened without parameters, and a null body leaves the main element empty.
    /// </summary>
    public static void Build<THeader>(RenderTreeBuilder builder, RenderFragment? body) where THeader : IComponent
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container mx-auto px-3 py-1");
        builder.OpenComponent<THeader>(2);
        builder.CloseComponent();
        builder.OpenElement(3, "main");
        builder.AddContent(4, body);
        builder.CloseElement();
        builder.CloseElement();
    }
}
