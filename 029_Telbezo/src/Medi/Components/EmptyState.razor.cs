/*
 * Shows Message as one muted line of text; DocsRequisitionsComponent and MediOrderEntriesComponent
 * use it when they have nothing to list.
 */
using Microsoft.AspNetCore.Components;

namespace Telbezo.Medi.Components
{
    public class EmptyState : ComponentBase
    {
        [Parameter]
        public string Message { get; set; } = string.Empty;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "text-sm text-base-content/70 my-4");
            __builder.AddContent(2, Message);
            __builder.CloseElement();
        }
    }
}
