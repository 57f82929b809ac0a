/*
 * Renders one alert box whose inner span shows Message as text, so the default empty Message still
 * produces an empty alert rather than no markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Medi.Components;

public class PageError : ComponentBase
{
    [Parameter]
    public string Message { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "role", "alert");
        __builder.AddAttribute(2, "class", "alert alert-error my-4");
        __builder.OpenElement(3, "span");
        __builder.AddContent(4, Message);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
