/*
 * Shows to whom a set of care tasks was delegated and for which period, lists each delegated task
 * with its keyword, interval and markdown note, and ends with a print button. Nothing at all
 * renders when VM.PTasks is empty. The wording switches between singular and plural German phrases
 * depending on how many tasks the data holds.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Delegations;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Forms.RazorComponents.Delegations;
public class DelegationComponent : TdFormComponentBase<DelegationViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (VM.PTasks.Length > 0)
        {
            // Singular or plural is decided from VM.Data.PTasks: exactly one task gives the
            // singular phrases, two or more give the plural ones.
            var multi = VM.Data.PTasks.Count > 1;
            __builder.OpenElement(0, "div");
            __builder.AddContent(1, multi ? "Delegiert wurden" : "Delegiert wurde");
            __builder.AddContent(2, " an");
            __builder.CloseElement();
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "text-lg bg-white");
            // A missing recipient, start or end is shown as a dash placeholder rather than left
            // blank; dates use the dd.MM.yyyy pattern, two-digit day and month with a four-digit
            // year.
            __builder.AddContent(5, !string.IsNullOrEmpty(VM.At) ? VM.At : "- - -");
            __builder.CloseElement();
            __builder.OpenElement(6, "div");
            __builder.AddContent(7, "im Zeitraum vom ");
            __builder.OpenElement(8, "span");
            __builder.AddAttribute(9, "class", "text-lg bg-white");
            __builder.AddContent(10, VM.From is not null ? VM.From.Value.ToString("dd.MM.yyyy") : "- - -");
            __builder.CloseElement();
            __builder.AddContent(11, " bis zum ");
            __builder.OpenElement(12, "span");
            __builder.AddAttribute(13, "class", "text-lg bg-white");
            __builder.AddContent(14, VM.To is not null ? VM.To.Value.ToString("dd.MM.yyyy") : "- - -");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.OpenElement(15, "div");
            __builder.AddContent(16, multi ? "folgende Pflegeaufträge:" : "folgender Pflegeauftrag");
            __builder.CloseElement();
            __builder.AddMarkupContent(17, "\r\n    ");
            __builder.OpenElement(18, "ul");
            // Each task becomes a bordered box; its note goes through MarkdownComponent, so
            // markdown in the note is rendered rather than shown literally.
            foreach (var ptask in VM.Data.PTasks)
            {
                __builder.OpenElement(19, "li");
                __builder.OpenElement(20, "div");
                __builder.AddAttribute(21, "class", "border border-gray-300 m-2 p-2 bg-white");
                __builder.OpenElement(22, "div");
                __builder.AddAttribute(23, "class", "text-lg");
                __builder.AddContent(24, ptask.Definition.Keyword);
                __builder.CloseElement();
                __builder.AddMarkupContent(25, "\r\n\r\n                    ");
                __builder.OpenElement(26, "div");
                __builder.AddContent(27, ptask.Interval);
                __builder.CloseElement();
                __builder.AddMarkupContent(28, "\r\n                    ");
                __builder.OpenComponent<MarkdownComponent>(29);
                __builder.AddComponentParameter(30, "Content", (string?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(ptask.Definition.Note));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(31, "\r\n    ");
            // The button carries only data attributes: the command name and the SubjectTextId from
            // the form context, formatted as a GUID string, which is all a listener on
            // data-commandid has to work with.
            __builder.OpenElement(32, "button");
            __builder.AddAttribute(33, "class", "btn btn-soft m-1");
            __builder.AddAttribute(34, "data-commandid", "ShowDelegation");
            __builder.AddAttribute(35, "data-id", VM.Context.GetValue<Uid>("SubjectTextId").ToGuidString());
            __builder.AddContent(36, "Delegationsblatt drucken");
            __builder.CloseElement();
        }

    }
}
