/*
 * Dialog body that hosts DCHkpComponent, passing the dialog's dictionary and date to it in a
 * single tuple together with the fixed code LP.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using System.Collections.Generic;
using Telbezo.Data;
using Telbezo.Server.Components.DataCollectors;

namespace Telbezo.Server.Components.Signing;

public class SigningHkpComponent : ComponentBase, IDialogContentComponent<(IDictionary<string, string>, LocalDate)>
{
    [Parameter]
    public (IDictionary<string, string>, LocalDate) Content { get; set; }

    [CascadingParameter]
    public FluentDialog Dialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The tuple is ordered dictionary, code, date, and the collector receives it whole through
        // its SetValueProperty parameter.
        var setValue = (Content.Item1, "LP", Content.Item2);

        builder.OpenComponent<DCHkpComponent>(0);
        builder.AddComponentParameter(1, "SetValueProperty", setValue);
        builder.CloseComponent();
    }
}
