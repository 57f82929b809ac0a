/*
 * Routed, authorized page that shows a subject's masterdata by rendering ClientMasterdataComponent
 * and then PersonenstammblattComponent, each given the route's subject id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using Telbezo.Data.Poco.RazorComponents.Administration;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

[Authorize]
[Layout(typeof(SubjectLayout))]
[Route("/Subject/{subjectId:guid}/md")]
public class ClientMasterdata : ComponentBase
{
    [Parameter]
    public Guid SubjectId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ClientMasterdataComponent>(0);
        // The route value is always present here, but it is handed to the child as a nullable
        // Guid.
        builder.AddComponentParameter(1, "SubjectId", (Guid?)SubjectId);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");
        builder.OpenComponent<PersonenstammblattComponent>(3);
        builder.AddComponentParameter(4, "SubjectId", (Guid?)SubjectId);
        builder.CloseComponent();
    }
}
