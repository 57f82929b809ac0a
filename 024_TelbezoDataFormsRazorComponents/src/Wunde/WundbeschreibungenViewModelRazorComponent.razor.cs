/*
 * Renders a wound record: one WundbeschreibungComponent per current wound view model, each headed
 * by its part-wound number when the record holds several wounds, then the record's own fields, an
 * optional markdown closing report, and a fallback sentence when nothing else was shown. A local
 * content flag tracks whether any wound or the closing report rendered.
 */
using System;
using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Threading.Tasks;
using Telbezo.Data.Forms.Wunde;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Forms.RazorComponents.Wunde;
public class WundbeschreibungenComponent : TdFormComponentBase<WundbeschreibungenViewModel>
{
    #region Protected and Private methods
    /// <summary>
    /// Only delegates to the base class; no state is prepared before rendering.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        var content = false;
        var vms = VM.GetCurrentViewModels();
        var multi = vms.Length > 1;
        var multiTotal = VM.Data.Wunden.Count > 1;
        foreach (var wundeVM in vms)
        {
            content = true;
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "m-0.5");
            // Header choice, e.g. with three wounds in Data.Wunden: two current view models each
            // get a flex header with keyword and number, while a single current view model gets
            // just a number paragraph; with only one wound in total there is no header.
            if (multi && multiTotal)
            {
                // The number shown is the Key stored in the wound view model's own context, not a
                // running index over the loop.
                var key = wundeVM.Context.GetValue<int>("Key");

                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "font-medium flex flex-row justify-between mx-1 px-1");
                __builder.OpenElement(4, "div");
                __builder.AddContent(5, wundeVM.Keyword);
                __builder.CloseElement();
                __builder.AddMarkupContent(6, "\r\n                    ");
                __builder.OpenElement(7, "div");
                __builder.AddAttribute(8, "class", "font-light text-xs mt-1 text-right");
                __builder.AddContent(9, "Teilwunde Nr. ");
                __builder.AddContent(10, key);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                if (multiTotal)
                {
                    var key = wundeVM.Context.GetValue<int>("Key");

                    __builder.OpenElement(11, "p");
                    __builder.AddContent(12, "Teilwunde Nr. ");
                    __builder.AddContent(13, key);
                    __builder.CloseElement();
                }
            }

            __builder.OpenComponent<WundbeschreibungComponent>(14);
            __builder.AddComponentParameter(15, "VM", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telbezo.Data.Forms.Wunde.WundbeschreibungViewModel>((Telbezo.Data.Forms.Wunde.WundbeschreibungViewModel?)(wundeVM)));
            // The child receives this component's Context rather than wundeVM.Context, so its
            // FormIndexTotal and SubjectTextId lookups read from this outer context.
            __builder.AddComponentParameter(16, "Context", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FormContext>(Context));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        if (VM.HasFields)
        {
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "m-1 grid grid-cols-2");
            var showDiff = VM.Context.GetValue<bool>("ShowDiffs");
            // Fields do not set the content flag, so a record with fields but no wounds and no
            // report can still show the fallback sentence.
            foreach (var field in VM.Data.GetFields(showDiff))
            {
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "text-black");
                __builder.AddContent(21, field.Name);
                __builder.CloseElement();
                __builder.AddMarkupContent(22, "\r\n                ");
                __builder.OpenElement(23, "div");
                __builder.AddAttribute(24, "class", "text-gray-700 text-ellipsis overflow-hidden");
                // The value is HTML-encoded first and only then the platform newline is replaced
                // with <br/>, so the inserted breaks are the only markup; e.g. "a<b", a newline,
                // then "c" becomes "a&lt;b<br/>c".
                __builder.AddContent(25, (MarkupString)WebUtility.HtmlEncode(field.ValueWithUnit).Replace(Environment.NewLine, "<br/>"));
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        if (!string.IsNullOrEmpty(VM.Abschlussbericht))
        {
            content = true;
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "text-sm font-light");
            __builder.OpenComponent<MarkdownComponent>(28);
            __builder.AddComponentParameter(29, "Content", (string?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(VM.Abschlussbericht));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        // Reached only when no wound view model and no closing report rendered and Entries holds
        // at least one item; either count then yields the same fixed paragraph.
        if ((!content) && VM.Entries.Count > 0)
        {
            if (VM.Entries.Count > 1)
            {
                __builder.AddMarkupContent(30, "<p>Wundbehandlung unverändert</p>");
            }
            else
            {
                __builder.AddMarkupContent(31, "<p>Wundbehandlung unverändert</p>");
            }
        }
    }
}
