/*
 * Renders AppShell titled "Medi" with its header link to ./. The routed page's Body becomes the
 * shell's child content, and through the Layout attribute the result is rendered inside
 * MainLayout's Body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Medi.Components.Layout
{
    [Microsoft.AspNetCore.Components.Layout(typeof(MainLayout))]
    public class MediLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<AppShell>(0);
            __builder.AddComponentParameter(1, "Title", "Medi");
            __builder.AddComponentParameter(2, "Href", "./");
            __builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, Body)));
            __builder.CloseComponent();
        }
    }
}
