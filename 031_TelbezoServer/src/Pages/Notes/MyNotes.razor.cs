/*
 * Two authorized note pages that query notes through the command/query engine and render each note
 * as a NoteComponent. MyNotes loads the user's notes from one month before today to one month
 * after. Tagged loads the notes tagged with one subject for a single day, which the optional route
 * value offsets from today. Both pages first build view models that hold only the note ids, then
 * let NoteViewModelDataFiller fill them before rendering. A file-local attribute makes both pages
 * interactive on the server without prerendering.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Infrastructure.Notes;
using Telbezo.Server.Components;

namespace Telbezo.Server.Pages.Notes;

[Authorize]
[Route("/Notes")]
[InteractiveServerWithoutPrerender]
public class MyNotes : ComponentBase
{


    [Inject] public ICmdQryEngine cmdQryEngine { get; set; }


    [Inject]
    private ISystemClock SystemClock { get; set; }

    [Inject]
    private NoteViewModelDataFiller NoteViewModelDataFiller { get; set; }

    public NoteViewModelBase[] NoteVms { get; set; }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var cmd = new GetMyNotesQuery();
        cmd.From = SystemClock.LdToday().AddMonths(-1);
        cmd.To = SystemClock.LdToday().AddMonths(1);
        var resp = await cmdQryEngine.QueryOneEx(cmd);
        // View models start with only an id; Fill loads their content afterwards.
        NoteVms = resp.Notes.Select(x => new NoteViewModelBase(x.Id)).ToArray();
        await NoteViewModelDataFiller.Fill(NoteVms);
    }


    protected async override Task OnAfterRenderAsync(bool firstRender)
    {
        // This runs after every render, not only the first. It picks the earliest-dated note whose
        // data is flagged new and asks the page script to scroll to that note's id. NoteVms is
        // null until initialization ends, so the null-conditional operator skips earlier renders.
        var firstNote = NoteVms?.Where(x=>x.Data?.IsNew == true).OrderBy(x=>x.Data.Date).FirstOrDefault();
        if(firstNote is object)
            await JSRuntime.InvokeVoidAsync("window.jsfunction.scrollToId", firstNote.Id.ToGuidString());

    }


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (NoteVms != null)
        {
            foreach (var vm in NoteVms)
            {
                builder.OpenComponent<NoteComponent>(0);
                builder.AddComponentParameter(1, "VM", vm);
                builder.CloseComponent();
            }
        }
    }


}

[Authorize]
[Route("/Notes/Tagged/{subjectId:guid}/{diff:int?}")]
[InteractiveServerWithoutPrerender]
public class Tagged : ComponentBase
{
    [Parameter]
    public Guid SubjectId { get; set; }

    [Parameter]
    public int? Diff { get; set; }


    [Inject] public ICmdQryEngine cmdQryEngine { get; set; }

    [Inject]
    private ISystemClock SystemClock { get; set; }

    [Inject]
    private NoteViewModelDataFiller NoteViewModelDataFiller { get; set; }

    public NoteViewModelBase[] NoteVms { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var ldtoday = SystemClock.LocalNow.Date;
        // Diff shifts the selected day from today. For example, Diff = -1 queries yesterday, from
        // the start of that day to its DayEndDate; with no Diff the query covers today.
        var day = ldtoday.AddDays(Diff ?? 0);
        var ldday = day.ToLocalDateEx();
        var cmd = new GetTagedNotesQuery();
        cmd.From = ldday;
        cmd.To = ldday.DayEndDate();
        cmd.SubjectIds.Add(SubjectId.ToUidEx());
        var resp = await cmdQryEngine.QueryEx(cmd);
        // Results are sorted by date so the notes render in chronological order. The ids go
        // through Guid and back to the uid type the view model takes.
        var noteIds = resp.OrderBy(x => x.Date).Select(x=>x.Id.ToGuid()).ToArray();
        NoteVms = noteIds.Select(x => new NoteViewModelBase(x.ToUidEx())).ToArray();
        await NoteViewModelDataFiller.Fill(NoteVms);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (NoteVms != null)
        {
            foreach (var vm in NoteVms)
            {
                builder.OpenComponent<NoteComponent>(0);
                builder.AddComponentParameter(1, "VM", vm);
                builder.CloseComponent();
            }
        }
    }
}

/// <summary>
/// The note pages render in the circuit (no prerendering): their notes stay on the page, so the
/// visibility strategy can mark the new ones read after they were shown for a while.
/// </summary>
file sealed class InteractiveServerWithoutPrerenderAttribute : RenderModeAttribute
{
    public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
}
