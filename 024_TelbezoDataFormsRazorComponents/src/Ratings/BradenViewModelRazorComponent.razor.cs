/*
 * Renders the rating's fields as a two-column table of field name and field value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Ratings;

namespace Telbezo.Data.Forms.RazorComponents.Ratings;
public class BradenComponent : TdFormComponentBase<BradenViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "table");
        __builder.AddAttribute(1, "class", "table-auto");
        __builder.OpenElement(2, "tbody");

        var showDiff = VM.Context.GetValue<bool>("ShowDiffs");

        // Unlike the other field lists, no field is skipped for an empty value; every field
        // GetDiffFields returns for the ShowDiffs flag gets a row.
        foreach (var field in VM.Data.GetDiffFields(showDiff))
        {
            __builder.OpenElement(3, "tr");
            __builder.OpenElement(4, "td");
            __builder.AddAttribute(5, "class", "font-weight-light");
            __builder.AddContent(6, field.Name);
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\r\n                    ");
            __builder.OpenElement(8, "td");
            // The GetHtml output is inserted as raw markup through MarkupString, so that method is
            // responsible for encoding the field's text.
            __builder.AddContent(9, (MarkupString)field.GetHtml());
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.CloseElement();
    }
}
