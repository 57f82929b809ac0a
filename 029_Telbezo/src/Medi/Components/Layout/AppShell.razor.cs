/*
 * Renders the sticky top bar shared by the section layouts and, below it, the page content. The
 * bar holds a link whose text and target come from Title and Href, a section outlet where a page
 * can place its own controls, and the user name read from the HTTP context. The content area shows
 * ChildContent, which the layouts fill with their routed Body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Components.Sections;

namespace Telbezo.Medi.Components.Layout;

public class AppShell : ComponentBase
{
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Inject]
    IHttpContextAccessor ContextAccessor { get; set; } = null!;

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string Href { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "bg-primary text-primary-content w-full sticky top-0 z-300 h-[var(--td-header)] flex items-center justify-between");

        __builder.OpenElement(2, "a");
        __builder.AddAttribute(3, "class", "text-2xl px-4");
        __builder.AddAttribute(4, "href", Href);
        __builder.AddContent(5, Title);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\r\n    ");

        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "flex items-center gap-2 px-4");
        // A page fills this slot with a SectionContent of the same "navbar-actions" name; when no
        // page does, the outlet renders nothing.
        __builder.OpenComponent<SectionOutlet>(9);
        __builder.AddComponentParameter(10, "SectionName", "navbar-actions");
        __builder.CloseComponent();
        __builder.AddMarkupContent(11, "\r\n        ");
        __builder.OpenElement(12, "span");
        __builder.AddAttribute(13, "class", "text-sm");
        __builder.AddContent(14, UserName);
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.CloseElement();
        __builder.AddMarkupContent(15, "\r\n");

        __builder.OpenElement(16, "div");
        __builder.AddAttribute(17, "class", "px-4 max-w-[1920px]");
        __builder.AddContent(18, ChildContent);
        __builder.CloseElement();
    }

    /// <summary>
    /// Falls back to an empty string when there is no HttpContext or User, or when GetUserName
    /// yields null. The span is then empty and rendering does not fail.
    /// </summary>
    string UserName => ContextAccessor.HttpContext?.User?.GetUserName() ?? string.Empty;
}
