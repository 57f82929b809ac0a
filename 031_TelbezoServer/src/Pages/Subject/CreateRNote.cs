/*
 * OnInitializedAsync takes a unit of work, builds a new RNote and adds it to that unit's DoE. The
 * same instance is passed as Content to RNoteEditComponent, which writes keyword, text and photos
 * into it. Save commits through that unit of work only when the note is not empty and calls
 * Rollback otherwise. Cancel always calls Rollback, and both then navigate to today's doku page.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.UnitOfWork;
using Telbezo.Server.Components;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

/// <summary>
/// Where CreateRNoteCommand goes ("subject/{id}/creaternote"): a new report note of today, owned by
/// the signed-in user, edited with RNoteEditComponent. Saving commits it unless it is empty; both
/// buttons go back to the subject's doku page of today.
/// </summary>
[Authorize]
[Route("/Subject/{subjectId:guid}/creaternote")]
[Layout(typeof(SubjectLayout))]
[InteractiveServerNoPrerender]
public class CreateRNote : ComponentBase
{
    [Parameter] public Guid SubjectId { get; set; }

    [Inject] private IUnitOfWorkManager UnitOfWorkManager { get; set; } = null!;
    [Inject] private IAuthenticationContext AuthenticationContext { get; set; } = null!;
    [Inject] private ISystemClock SystemClock { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    private IUnitOfWork? _uow;
    private RNote? _rnote;

    protected override async Task OnInitializedAsync()
    {
        _uow = UnitOfWorkManager.GetUoW();
        var today = SystemClock.LdToday();
        // The id is generated here, so the note has its id before anything is committed.
        _rnote = new RNote
        {
            Id = Uid.NewGuid(),
            SubjectId = SubjectId.ToUidEx(),
            From = today,
            To = today,
            OwnerId = (await AuthenticationContext.GetPrincipal()).GetSubjectId(),
        };
        _uow.DoE.AddEntity(_rnote);
    }

    private async Task Save()
    {
        // A note for which IsEmpty is true gets Rollback instead of CommitAsync, so saving an
        // untouched form commits nothing.
        if (_rnote != null && !_rnote.IsEmpty())
        {
            await _uow!.DoE.CommitAsync();
        }
        else
        {
            _uow?.DoE.Rollback();
        }
        // Back runs only after CommitAsync has completed, and on the rollback path as well.
        Back();
    }

    private void Cancel()
    {
        _uow?.DoE.Rollback();
        Back();
    }

    /// <summary>
    /// Offset 0 is today's doku page, matching the From and To dates set on the new note.
    /// </summary>
    private void Back() => NavigationManager.NavigateTo($"subject/{SubjectId}/doku/0");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // _rnote is assigned only after GetPrincipal returns, so a render while OnInitializedAsync
        // is still awaiting draws nothing.
        if (_rnote is null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex flex-col gap-2 my-2");
        builder.OpenComponent<RNoteEditComponent>(2);
        builder.AddComponentParameter(3, nameof(RNoteEditComponent.Content), _rnote);
        builder.CloseComponent();
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "flex gap-2");
        builder.OpenComponent<FluentButton>(6);
        builder.AddComponentParameter(7, "Appearance", Appearance.Accent);
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Speichern")));
        builder.CloseComponent();
        builder.OpenComponent<FluentButton>(10);
        builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Abbruch")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Prerendering is switched off, so OnInitializedAsync runs only in the interactive circuit.
    /// The note is therefore created and added to the unit of work once, not also in a prerender
    /// pass.
    /// </summary>
    private sealed class InteractiveServerNoPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(prerender: false);
    }
}
