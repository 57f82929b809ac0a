/*
 * Renders the care plan page for the subject named by the subjectId query value. It always emits a
 * page title. Only when the id is present does it add a SubjectPlanComponent, nested inside a
 * cascading true flag and a CanExecuteComponent. The page's own CanExecute container answers false
 * for three wound command ids and true for every other id.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Care;

namespace Telbezo.Data.Views.Components.Pages;

[Authorize]
[Layout(typeof(Telbezo.Data.Views.Components.Layout.BaseLayout))]
[Route("/careplan")]
public class CarePlan : ComponentBase
{
    [SupplyParameterFromQuery]
    private Guid? subjectId { get; set; }

    /// <summary>
    /// Built once per page instance. Any command id other than the three listed, including an
    /// unknown one, maps to true: "HideWound" gives false, while "ViewReports" gives true.
    /// </summary>
    private CanExecuteContainer CanExecute { get; } = CanExecuteContainer.Delegate(commandid => commandid switch
    {
        "CreateWound" => false,
        "HideWound" => false,
        "ChangeWound" => false,
        _ => true
    });

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<PageTitle>(0);
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(2, "Telbezo");
        }
        ));
        __builder.CloseComponent();
        if (subjectId != null)
        {
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "max-w-(--breakpoint-xl)");
            __builder.OpenComponent<CascadingValue<bool>>(5);
            // Descendants receive this flag only if they ask for a cascading value by the exact
            // name DisableField2.
            __builder.AddComponentParameter(6, "Name", "DisableField2");
            __builder.AddComponentParameter(7, "Value", true);
            __builder.AddComponentParameter(8, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<CanExecuteComponent>(9);
                __builder2.AddComponentParameter(10, "CanExecute", CanExecute);
                __builder2.AddAttribute(11, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    __builder3.OpenComponent<SubjectPlanComponent>(12);
                    __builder3.AddComponentParameter(13, "SubjectId", subjectId);
                    // The plan is shown with ShowDetails set to false, and the subject id comes
                    // unchanged from the query string.
                    __builder3.AddComponentParameter(14, "ShowDetails", false);
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
