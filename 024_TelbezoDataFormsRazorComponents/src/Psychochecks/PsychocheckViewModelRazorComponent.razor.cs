/*
 * Prints each psychocheck entry that has a non-empty value as an underlined label followed by its
 * text rendered as markdown and a line break; entries with empty values produce no output at all.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Psychochecks;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Forms.RazorComponents.Psychochecks;
public class PsychocheckComponent : TdFormComponentBase<PsychocheckViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        foreach (var kv in VM.Data.Entries)
        {
            if (!string.IsNullOrEmpty(kv.Value))
            {
                __builder.OpenElement(0, "p");
                __builder.OpenElement(1, "u");
                // The label shown is the ItemsA value found under the entry's key; the key itself
                // is never displayed.
                __builder.AddContent(2, Psychocheck.Localization.ItemsA[kv.Key]);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(3, "\r\n        ");
                __builder.OpenComponent<MarkdownComponent>(4);
                __builder.AddComponentParameter(5, "Content", (string?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(kv.Value));
                __builder.CloseComponent();
                // The trailing break separates consecutive entries in the output.
                __builder.AddMarkupContent(6, "\r\n        <br>");
            }
        }
    }
}
