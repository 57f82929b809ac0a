/*
 * Renders AppShell titled "Rezeptanforderungen" with its header link to ./orders. A page using
 * this layout appears as the shell's ChildContent, and the Layout attribute places the whole shell
 * inside MainLayout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Medi.Components.Layout
{

    [Microsoft.AspNetCore.Components.Layout(typeof(MainLayout))]
    public class OrderLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<AppShell>(0);
            __builder.AddComponentParameter(1, "Title", "Rezeptanforderungen");
            __builder.AddComponentParameter(2, "Href", "./orders");
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, Body)));
            __builder.CloseComponent();
        }
    }
}
