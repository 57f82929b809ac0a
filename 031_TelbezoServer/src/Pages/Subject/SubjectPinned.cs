/*
 * Shows a subject's pinned report notes, grouped into packages, inside the note commands
 * component. OnInitializedAsync fetches the packages once from the injected provider.
 * BuildRenderTree hands them to ClusteredPackageComponent inside a div that carries a per-instance
 * id. OnAfterRenderAsync passes that id to the page's JavaScript after each render, so htmx
 * processes whatever the div holds at that point. The page runs interactively on the server with
 * no prerendering.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telbezo.Data;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Data.Scopes.Care;
using Telbezo.Server.Components;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

/// <summary>
/// The subject header's "Markierte" ("subject/{id}/pinned"): the subject's pinned report notes by
/// day (DocumentationListPackageProvider.GetPackagesPinned, as the views' dossier of pinned reports),
/// with the doku page's note commands (XReportCommandComponent); htmx wires the pin buttons.
/// </summary>
[Authorize]
[Route("/Subject/{subjectId:guid}/pinned")]
[Layout(typeof(SubjectLayout))]
[InteractiveServerNoPrerender]
public class SubjectPinned : ComponentBase
{
    [Parameter] public Guid SubjectId { get; set; }

    [Inject] private DocumentationListPackageProvider DocumentationListPackageProvider { get; set; } = null!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    private string Id { get; } = Guid.NewGuid().ToString();
    /// <summary>
    /// Stays null until the awaited fetch in OnInitializedAsync completes, so an earlier render can
    /// pass null to ClusteredPackageComponent.
    /// </summary>
    private List<DocumentationListScopeEntriesPackage>? _packages;

    protected override async Task OnInitializedAsync() =>
        _packages = await DocumentationListPackageProvider.GetPackagesPinned(SubjectId.ToUidEx());

    /// <summary>
    /// Runs after every render, not only the first, so content rendered again once the packages
    /// arrive is processed by htmx too.
    /// </summary>
    protected override Task OnAfterRenderAsync(bool firstRender) =>
        JSRuntime.InvokeVoidAsync("window.tdHtmx.htmxProcessId", Id).AsTask();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<XReportCommandComponent>(0);
        builder.AddComponentParameter(1, nameof(XReportCommandComponent.ChildContent), (RenderFragment)(b =>
        {
            b.OpenComponent<AntiforgeryToken>(2);
            b.CloseComponent();
            // The GUID id keeps each instance's div distinct, so the JavaScript call reaches only
            // this page's content.
            b.OpenElement(3, "div");
            b.AddAttribute(4, "id", Id);
            b.OpenComponent<ClusteredPackageComponent>(5);
            b.AddComponentParameter(6, nameof(ClusteredPackageComponent.Packages), _packages);
            b.CloseComponent();
            b.CloseElement();
        }));
        builder.CloseComponent();
    }

    private sealed class InteractiveServerNoPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(prerender: false);
    }
}
