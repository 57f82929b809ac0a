/*
 * Gives AppShell the title "Medikamente bestellen" and the header link ./requisitions. The page's
 * Body fills the shell's content area, and MainLayout wraps the result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Medi.Components.Layout;

[Microsoft.AspNetCore.Components.Layout(typeof(MainLayout))]
public class RequisitionLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<AppShell>(0);
        __builder.AddComponentParameter(1, "Title", "Medikamente bestellen");
        __builder.AddComponentParameter(2, "Href", "./requisitions");
        __builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, Body)));
        __builder.CloseComponent();
    }
}
