/*
 * Renders a list of plan tasks in order. For each task it passes a timing and an interval label to
 * SubjectPlanTaskSummaryComponent. Values that repeat the previous task's are replaced by a ditto
 * mark or left blank so runs of the same schedule read compactly. A task's note, if present,
 * appears as markdown, either folded in a details element when the note is long or directly
 * beneath the summary. A null task array yields an empty div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.RegularExpressions;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public partial class SubjectPlanTasksComponent : ComponentBase
{
    [Parameter, EditorRequired] public Scopes.PlanTaskScope[]? PlanTaskScopes { get; set; }
    [Parameter] public bool ShowDetails { get; set; }

    [GeneratedRegex("\\n")]
    private static partial Regex NewLinePattern();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        if (PlanTaskScopes != null)
        {
            // Previous task's timing and interval; an empty value on any task resets the run, so
            // the next non-empty value is always shown in full.
            var lastInterval = string.Empty;
            var lastTiming = string.Empty;
            foreach (var task in PlanTaskScopes)
            {
                string timing;
                if (string.IsNullOrEmpty(task.Timing))
                {
                    lastTiming = string.Empty;
                    timing = string.Empty;
                }
                else if (task.Timing != lastTiming || task.Timing.Length < 5)
                {
                    lastTiming = task.Timing;
                    timing = task.Timing;
                }
                else
                {
                    timing = "--\"--";
                }

                var interval = string.Empty;
                if (string.IsNullOrEmpty(task.Interval))
                {
                    lastInterval = string.Empty;
                }
                else if (task.Interval != lastInterval)
                {
                    // The shortened text is stored in lastInterval but the raw interval is
                    // compared against it above. Example: "täglich" twice gives "tgl", then an
                    // empty label, because the raw text differs from "tgl" but the shortened one
                    // equals it. "monatlich" twice gives "monatlich", then the ditto mark.
                    var shortInterval = task.Interval
                        .Replace("wöchentlich", "wöch.")
                        .Replace("täglich", "tgl")
                        .Replace("am MO, DI, MI, DO, FR", "MO bis FR");
                    if (lastInterval != shortInterval)
                    {
                        lastInterval = shortInterval;
                        interval = shortInterval;
                    }
                }
                else
                {
                    interval = "--\"--";
                }

                // Three layouts: no note gives the summary alone; a long note goes in a details
                // element, open when ShowDetails is set, with the summary carrying the task's id;
                // a short note follows the summary directly.
                if (string.IsNullOrEmpty(task.Note))
                {
                    builder.OpenComponent<SubjectPlanTaskSummaryComponent>(22);
                    builder.AddComponentParameter(23, "task", task);
                    builder.AddComponentParameter(24, "timing", timing);
                    builder.AddComponentParameter(25, "interval", interval);
                    builder.CloseComponent();
                }
                else if (task.HasLongNote)
                {
                    builder.OpenElement(1, "details");
                    builder.AddAttribute(2, "open", ShowDetails);
                    builder.OpenElement(3, "summary");
                    builder.AddAttribute(4, "id", task.Id?.ToGuidString());
                    builder.OpenComponent<SubjectPlanTaskSummaryComponent>(5);
                    builder.AddComponentParameter(6, "task", task);
                    builder.AddComponentParameter(7, "timing", timing);
                    builder.AddComponentParameter(8, "interval", interval);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.AddMarkupContent(9, "\r\n\r\n                \r\n                        ");
                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "class", "ml-2 pl-0.5 text-gray-900 text-sm font-normal border-l-2 border-gray-900");
                    builder.OpenComponent<MarkdownComponent>(12);
                    builder.AddComponentParameter(13, "Content", task.Note);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenComponent<SubjectPlanTaskSummaryComponent>(14);
                    builder.AddComponentParameter(15, "task", task);
                    builder.AddComponentParameter(16, "timing", timing);
                    builder.AddComponentParameter(17, "interval", interval);
                    builder.CloseComponent();
                    builder.OpenElement(18, "div");
                    builder.AddAttribute(19, "class", "ml-2 pl-0.5 text-gray-900 text-sm font-normal border-l-2 border-gray-900");
                    builder.OpenComponent<MarkdownComponent>(20);
                    builder.AddComponentParameter(21, "Content", task.Note);
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
        }
        builder.CloseElement();
    }
}
