using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telbezo.Common;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Server.Components;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

/// <summary>
/// The subject header's "Dossier" ("subject/{id}/dossier"): the subject's journal entries and report
/// notes of about three months up to today (SubjectDossierPartial), whose form loads the older ones
/// from /subjectdossierpartial, with the doku page's note commands (XReportCommandComponent); htmx
/// wires that form and the pin buttons once they are rendered.
/// </summary>
[Authorize]
[Route("/Subject/{subjectId:guid}/dossier")]
[Layout(typeof(SubjectLayout))]
[InteractiveServerNoPrerender]
public class SubjectDossier : SubjectDossierPartial
{
    [Inject] private ISystemClock SystemClock { get; set; } = null!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    private string Id { get; } = Guid.NewGuid().ToString();

    protected override Task OnInitializedAsync()
    {
        Date = SystemClock.LocalNow.Date;
        CanExecute = XReportCommandComponent.GetCanExecuteContainer();
        return base.OnInitializedAsync();
    }

    protected override Task OnAfterRenderAsync(bool firstRender) =>
        JSRuntime.InvokeVoidAsync("window.tdHtmx.htmxProcessId", Id).AsTask();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<XReportCommandComponent>(0);
        builder.AddComponentParameter(1, nameof(XReportCommandComponent.ChildContent), (RenderFragment)(b =>
        {
            b.OpenComponent<AntiforgeryToken>(2);
            b.CloseComponent();
            b.OpenElement(3, "div");
            b.AddAttribute(4, "id", Id);
            b.AddContent(5, (RenderFragment)base.BuildRenderTree);
            b.CloseElement();
        }));
        builder.CloseComponent();
    }

    private sealed class InteractiveServerNoPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(prerender: false);
    }
}
