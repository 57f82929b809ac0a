/*
 * Lists the biography's fields as one FieldComponent each, skipping any whose Value is null or
 * empty. GetDiffFields receives the ShowDiffs flag from the form context and decides which fields
 * come back; this component only drops the empty ones.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Biographies;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Data.Forms.RazorComponents.Biographies;
public class BiographyComponent : TdFormComponentBase<BiographyViewModel>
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
