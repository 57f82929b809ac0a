/*
 * Loads one RNote by id and optional date through the injected query engine, then hands it to
 * RNoteComponent together with the ShowName and ShowDiffs flags.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Data.Read;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class RNoteComponent2 : ComponentBase
{
    [Parameter] public Guid SubjectTextId { get; set; }
    [Parameter] public DateTime? Date { get; set; }
    [Parameter] public bool ShowName { get; set; }
    [Parameter] public bool ShowDiffs{get;set;} = true;

    [Inject] ICmdQryEngine cmdQryEngine { get; set; } = default!;

    RNote? RNote { get; set; }

    protected override async Task OnInitializedAsync()
    {
        if (cmdQryEngine == null) return;
        // A note already held is not fetched again.
        if (RNote != null) return;
        
        // Both the Guid and the nullable date go through extension conversions before the lookup,
        // so the query sees the data layer's id and date types.
        RNote = await new DataObjectAccess(cmdQryEngine).GetReadOnlyDataObjectById<RNote>(SubjectTextId.ToUidEx(), Date.ToLocalDateEx());
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Until the load completes, RNote is null and is passed on as null, so the inner component
        // must cope with a missing note on the first render.
        builder.OpenComponent<RNoteComponent>(0);
        builder.AddComponentParameter(1, "RNote", RNote);
        builder.AddComponentParameter(2, "ShowName", ShowName);
        builder.AddComponentParameter(3, "ShowDiffs", ShowDiffs);
        builder.CloseComponent();
    }
}
