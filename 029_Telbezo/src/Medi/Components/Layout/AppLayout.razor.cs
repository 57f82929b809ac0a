/*
 * Wraps routed pages in AppShell with a fixed German title and a header link to ./asp. The page's
 * Body becomes the shell's child content, and the Layout attribute nests the whole shell inside
 * MainLayout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Medi.Components.Layout
{
    [Microsoft.AspNetCore.Components.Layout(typeof(MainLayout))]
    public class AspLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<AppShell>(0);
            __builder.AddComponentParameter(1, "Title", "Medikamente Asp-Code zuordnen");
            __builder.AddComponentParameter(2, "Href", "./asp");
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, Body)));
            __builder.CloseComponent();
        }
    }
}
