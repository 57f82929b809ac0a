using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// Draws a Fluent icon as plain inline SVG (no Fluent web component needed, so it also shows in
/// markup rendered for htmx) at Size pixels in Color.
/// </summary>
public class IconComponent : ComponentBase
{
    [Parameter, EditorRequired] public Icon Icon { get; set; } = null!;

    [Parameter] public int Size { get; set; } = 20;

    [Parameter] public string Color { get; set; } = "currentColor";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        int viewBox = (int)Icon.Size;
        builder.AddMarkupContent(0,
            $"<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 {viewBox} {viewBox}\" width=\"{Size}\" height=\"{Size}\" fill=\"{Color}\" aria-hidden=\"true\">{Icon.Content}</svg>");
    }
}
