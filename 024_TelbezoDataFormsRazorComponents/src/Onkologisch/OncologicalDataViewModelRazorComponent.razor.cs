/*
 * Lists the oncological data fields, one FieldComponent each, for those with a non-empty Value.
 * Which fields come back is up to GetDiffFields, given the ShowDiffs flag read from the form
 * context; empty values are dropped here so no blank entries appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Onkologisch;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Data.Forms.RazorComponents.Onkologisch;
public class OncologicalDataComponent : TdFormComponentBase<OncologicalDataViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        var showDiff = VM.Context.GetValue<bool>("ShowDiffs");
        foreach (var field in VM.Data.GetDiffFields(showDiff))
        {
            if (!string.IsNullOrEmpty(field.Value))
            {
                __builder.OpenComponent<FieldComponent>(0);
                __builder.AddComponentParameter(1, "Field", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Field>((Field?)(field)));
                __builder.CloseComponent();
            }
        }
    }
}
