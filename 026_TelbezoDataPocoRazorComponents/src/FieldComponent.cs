using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms;

namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// One labelled value: the name small above, the value (with unit, diff marks or markdown as the
/// field renders it) below; important fields bold, secondary ones grey.
/// </summary>
public class FieldComponent : ComponentBase
{
    [Parameter, EditorRequired] public Field Field { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "py-1 break-words");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "text-xs text-gray-500");
        builder.AddContent(4, Field.Name);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", Field.IsImportant ? "font-semibold" : Field.IsSecondary ? "text-gray-500" : "");
        builder.AddMarkupContent(7, Field.GetHtml());
        builder.CloseElement();
        builder.CloseElement();
    }
}
