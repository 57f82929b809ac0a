/*
 * Page at /Test that renders a "Test" heading and then one row per SigningSchedule in Schedules.
 * Each row holds one FluentIcon for every IconSize value, built by IconsTd.Create from the
 * schedule's Cause and SignCode. Schedules starts as an empty list, so with that value only the
 * heading is rendered.
 */
namespace Telbezo.Server.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.FluentUI.AspNetCore.Components;
    using Telbezo.Infrastructure.Care.Documentation;
    using Telbezo.Data.Care.Signing;
    using Telbezo.Data.Poco.RazorComponents;

    [Microsoft.AspNetCore.Components.RouteAttribute("/Test")]
    public class Test : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3>Test</h3>");
            foreach (var s in Schedules)
            {
                __builder.OpenElement(1, "div");
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "flex flex-row");
                // Enum.GetValues returns each defined IconSize value in ascending order of its
                // underlying value, so every row shows the same icon at each size.
                foreach (var s2 in Enum.GetValues<IconSize>())
                {
                    // Sequence numbers repeat on each loop pass because they must identify a fixed
                    // source position, not a single instance.
                    __builder.OpenComponent<FluentIcon<Icon>>(4);
                    __builder.AddComponentParameter(5, "Value", IconsTd.Create(s.Cause, s.SignCode, s2));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

    DocumentationEditViewModel EditViewModel { get; set; }
    List<SigningSchedule> Schedules { get; set; } = [];

    protected override async Task OnInitializedAsync() {
        await base.OnInitializedAsync();
    }

    }
}
