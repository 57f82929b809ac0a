/*
 * Renders a plan task summary from the task parameter plus two optional preformatted strings,
 * choosing what the right column shows by comparing the task's next and end dates with today.
 */
using Telbezo.Data.Scopes;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Poco.RazorComponents.Care;

/// <summary>
/// Two columns: the keyword on the left with an optional timing badge floated right, and the period, interval
/// and end date on the right.
/// </summary>
public class SubjectPlanTaskSummaryComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "summary-grid grid-cols-[minmax(0,1fr)_200px]");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "overflow-hidden w-full");
        // A null or empty timing leaves out the badge entirely rather than rendering an empty box.
        if (!string.IsNullOrEmpty(timing))
        {
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "border border-blue-400 float-right px-1 text-sm m-0.5");
            __builder.AddContent(6, timing);
            __builder.CloseElement();
        }
        __builder.OpenElement(7, "p");
        __builder.AddAttribute(8, "class", "text-normal text-wrap");
        __builder.AddContent(9, task.Keyword);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\r\n\r\n    ");
        __builder.OpenElement(11, "div");
        __builder.AddAttribute(12, "class", "text-right sm:text-left ml-px");
        __builder.AddAttribute(13, "valign", "top");
        // Next > Today? dann: 3/month (am 02.11.2024)
        // sonst: 3/month
        if ((task.Next != null) && (task.Next > LocalDate.Today))
        {
            // A future next date is appended to the period in dd.MM.yyyy form, for example
            // "3/month (am …)". A next date of today or earlier falls through to showing the
            // period alone.
            __builder.AddContent(14, string.Format("{0} (am {1:dd.MM.yyyy})", task.Period, task.Next.ToDateTime()));
        }
        else if (!string.IsNullOrEmpty(task.Period))
        {
            __builder.AddContent(15, task.Period);
        }
        if (!string.IsNullOrEmpty(interval))
        {
            __builder.OpenElement(16, "div");
            __builder.AddContent(17, interval);
            __builder.CloseElement();
        }
        // Only an end date already in the past is shown, as "bis" plus the date; a task ending
        // today or later shows no end line.
        if ((task.To != null) && (task.To < LocalDate.Today))
        {
            __builder.OpenElement(18, "div");
            __builder.AddMarkupContent(19, "\r\n                    bis ");
            __builder.AddContent(20, task.To.ToString("dd.MM.yyyy"));
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
    /// <summary>
    /// Must be supplied, since the null! default would fail at the first task access during
    /// rendering.
    /// </summary>
    [Parameter]
    public PlanTaskScope task { get; set; } = null!;
    [Parameter]
    public string? timing { get; set; }
    [Parameter]
    public string? interval { get; set; }
}
