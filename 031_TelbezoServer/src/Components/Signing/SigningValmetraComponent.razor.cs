/*
 * Dialog body that chooses between two versions of the Valmetra data collector by the year of the
 * date. Whichever version it renders receives the dictionary, the code AG and the date.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using System.Collections.Generic;
using Telbezo.Data;
using Telbezo.Server.Components.DataCollectors;

namespace Telbezo.Server.Components.Signing;

public class SigningValmetraComponent : ComponentBase, IDialogContentComponent<(IDictionary<string, string>, LocalDate)>
{
    [Parameter]
    public (IDictionary<string, string>, LocalDate) Content { get; set; }

    [CascadingParameter]
    public FluentDialog Dialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var setValue = (Content.Item1, "AG", Content.Item2);

        // Because of ?., a null date makes the comparison false and V1 is rendered. A date in the
        // threshold year or later gets V2, and earlier years get V1.
        if (Content.Item2?.Year >= 2026)
        {
            builder.OpenComponent<DCValmetraV2Component>(0);
            builder.AddComponentParameter(1, "SetValueProperty", setValue);
            builder.CloseComponent();
            return;
        }

        // Separate sequence numbers keep the two branches apart when the render tree is diffed.
        builder.OpenComponent<DCValmetraV1Component>(2);
        builder.AddComponentParameter(3, "SetValueProperty", setValue);
        builder.CloseComponent();
    }
}
