using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// Shows the badge text of a subject (from the "badge" information provider) as a small badge;
/// nothing when it is empty.
/// </summary>
public class BagesComponent : ComponentBase
{
    [Parameter] public string? BadgeText { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrWhiteSpace(BadgeText))
        {
            return;
        }

        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "badge badge-sm mx-1 self-center");
        builder.AddContent(2, BadgeText);
        builder.CloseElement();
    }
}
