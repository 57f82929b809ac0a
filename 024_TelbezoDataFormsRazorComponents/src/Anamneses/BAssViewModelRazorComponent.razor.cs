/*
 * Renders a score summary for the view model: an optional SVG spider chart, a table of per-region
 * scores with a total row, and a severity line, followed by the shared question form. The chart
 * and the table read VM only when it is non-null, but the question form is rendered in every case
 * and receives the same VM and Context.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Anamneses;
using Telbezo.Data.Forms.Charts;
using Telbezo.Data.Forms.RazorComponents.Questions;

namespace Telbezo.Data.Forms.RazorComponents.Anamneses;

public class BAssComponent : TdFormComponentBase<BAssViewModel>
{
    /// <summary>
    /// Fixed chart options shared by every instance and every render, since RenderChart receives
    /// this same object each time; changing a value here changes every chart this component draws.
    /// </summary>
    private static readonly SpiderChartOptions WebChart = new(
        672,
        14,
        18,
        10,
        12,
        "#cbd5e1",
        "#94a3b8",
        "#334155",
        "sans-serif",
        1,
        0.15,
        2);

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (VM is { } vm)
        {
            // The chart comes back as a markup string; a null or empty result suppresses the whole
            // chart wrapper instead of emitting an empty div.
            var svgContent = vm.RenderChart(WebChart);
            if (svgContent is { Length: > 0 })
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "max-w-2xl my-2 [&>svg]:w-full [&>svg]:h-auto");
                // The cast to MarkupString inserts the SVG as raw HTML instead of encoded text, so
                // the returned string must already be valid markup.
                __builder.AddContent(2, (MarkupString)svgContent);
                __builder.CloseElement();
            }

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "max-w-2xl my-2 text-sm");
            __builder.OpenElement(5, "table");
            __builder.AddAttribute(6, "class", "w-full");
            __builder.OpenElement(7, "tbody");
            // One row per region, in the order RegionScores yields them, each showing "Score /
            // Max", e.g. 7 and 12 give "7 / 12". An empty RegionScores leaves the body empty while
            // the total row in the footer still renders.
            foreach (var region in vm.RegionScores)
            {
                __builder.OpenElement(8, "tr");
                __builder.OpenElement(9, "td");
                __builder.AddContent(10, region.Region);
                __builder.CloseElement();
                __builder.AddMarkupContent(11, "\r\n                        ");
                __builder.OpenElement(12, "td");
                __builder.AddAttribute(13, "class", "text-right whitespace-nowrap");
                __builder.AddContent(14, region.Score);
                __builder.AddContent(15, " / ");
                __builder.AddContent(16, region.Max);
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(17, "\r\n            ");
            __builder.OpenElement(18, "tfoot");
            __builder.OpenElement(19, "tr");
            __builder.AddAttribute(20, "class", "font-medium border-t");
            __builder.AddMarkupContent(21, "<td>Gesamtergebnis</td>\r\n                    ");
            __builder.OpenElement(22, "td");
            __builder.AddAttribute(23, "class", "text-right whitespace-nowrap");
            __builder.AddContent(24, vm.TotalScore);
            __builder.AddContent(25, " / ");
            __builder.AddContent(26, vm.TotalMax);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(27, "\r\n        ");
            __builder.OpenElement(28, "div");
            __builder.AddAttribute(29, "class", "font-medium mt-1");
            __builder.AddContent(30, "Fallschwere: Stufe ");
            __builder.AddContent(31, vm.FallschwereLevel);
            __builder.AddContent(32, " (");
            __builder.AddContent(33, vm.FallschwereRangeText);
            __builder.AddContent(34, ")");
            __builder.CloseElement();
            __builder.CloseElement();
        }

        // This sits outside the VM check, so the question form renders even when VM is null and
        // then receives null as its VM.
        __builder.OpenComponent<QuestionFormComponent>(35);
        __builder.AddComponentParameter(36, "VM", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telbezo.Data.Forms.Questions.IFormVMWithQuestions>((Telbezo.Data.Forms.Questions.IFormVMWithQuestions?)(VM)));
        __builder.AddComponentParameter(37, "Context", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FormContext>(Context));
        __builder.CloseComponent();
    }
}
