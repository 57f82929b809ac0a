/*
 * Renders a group of signing schedules as a vertical stack: the group keyword with the number of
 * schedules in parentheses, then the date and the time span of the first schedule.
 */
using Telbezo.Data.Care.Signing;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Poco.RazorComponents.Care.Signing;

public class GroupedSigningSchedulesComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "flex flex-col");
        __builder.OpenElement(2, "div");
        __builder.AddContent(3, Entity.Keyword);
        __builder.AddContent(4, " (");
        __builder.AddContent(5, Entity.Schedules.Length);
        __builder.AddContent(6, ")");
        __builder.CloseElement();
        __builder.AddMarkupContent(7, "\r\n    ");
        __builder.OpenElement(8, "div");
        // Both this line and the Span line below index the first schedule, so the group must hold
        // at least one schedule when this renders.
        __builder.AddContent(9, Entity.Schedules[0].Date);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\r\n    ");
        __builder.OpenElement(11, "div");
        __builder.AddContent(12, Entity.Schedules[0].Span);
        __builder.CloseElement();
        __builder.CloseElement();
    }

    [Parameter]
    public GroupedSigningSchedules Entity { get; set; } = GroupedSigningSchedules.Empty;
}
