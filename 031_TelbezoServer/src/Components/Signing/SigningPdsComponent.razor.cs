/*
 * Dialog body that shows DCPdsComponent with the dictionary, the code PD and the date, but only
 * when the date falls in the threshold year or later. Earlier dates get a short German notice
 * paragraph instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using System.Collections.Generic;
using Telbezo.Data;
using Telbezo.Server.Components.DataCollectors;

namespace Telbezo.Server.Components.Signing;

public class SigningPdsComponent : ComponentBase, IDialogContentComponent<(IDictionary<string, string>, LocalDate)>
{
    [Parameter]
    public (IDictionary<string, string>, LocalDate) Content { get; set; }

    [CascadingParameter]
    public FluentDialog Dialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var setValue = (Content.Item1, "PD", Content.Item2);

        // Only the year is compared, so any day in the threshold year renders the collector, while
        // a date in an earlier year falls through to the notice.
        if (Content.Item2.Year >= 2026)
        {
            builder.OpenComponent<DCPdsComponent>(0);
            builder.AddComponentParameter(1, "SetValueProperty", setValue);
            builder.CloseComponent();
            return;
        }

        builder.AddMarkupContent(2, "<p>Erst ab 1.1.2026 zu erfassen.</p>");
    }
}
