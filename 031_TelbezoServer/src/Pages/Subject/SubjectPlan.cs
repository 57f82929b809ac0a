using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

/// <summary>
/// The subject header's "Pflegeplan" ("subject/{id}/plan"): the subject's current plan, reasons
/// and their tasks, with SubjectPlanComponent (read only: the app runs no plan commands).
/// </summary>
[Authorize]
[Layout(typeof(SubjectLayout))]
[Route("/Subject/{subjectId:guid}/plan")]
public class SubjectPlan : ComponentBase
{
    [Parameter]
    public Guid SubjectId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SubjectPlanComponent>(0);
        builder.AddComponentParameter(1, nameof(SubjectPlanComponent.SubjectId), (Guid?)SubjectId);
        builder.CloseComponent();
    }
}
