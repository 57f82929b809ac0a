using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telbezo.Server.Components;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

/// <summary>
/// The doku page of the app ("subject/{id}/doku/{diff}", where the start page, search, signing and
/// the date selection go): the native app's doku page (signing grid, commands, dossier) in the
/// subject layout, with its commands (sign, create/edit report, select date, pin) run by
/// XReportCommandComponent.
/// </summary>
[Authorize]
[Route("/Subject/{subjectId:guid}/doku/{diff:int?}")]
[Layout(typeof(SubjectLayout))]
[InteractiveServerNoPrerender]
public class SubjectDoku : NativeAppPages.Subject.Doku
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<XReportCommandComponent>(0);
        builder.AddComponentParameter(1, nameof(XReportCommandComponent.ChildContent), (RenderFragment)base.BuildRenderTree);
        builder.CloseComponent();
    }

    private sealed class InteractiveServerNoPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(prerender: false);
    }
}
