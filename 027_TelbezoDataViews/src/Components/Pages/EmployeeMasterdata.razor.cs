/*
 * Shows employee master data for the subject named in the subjectId query value, under
 * CanExecuteLayout. The page title is always rendered. When subjectId is present, a
 * CanExecuteComponent given AlwaysTrue wraps a medium-width container. That container holds
 * EmployeeMasterdataComponent and BranchesEmployeeComponent, both bound to the same subject id.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telbezo.Data.Views.Components.Layout;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Administration;

namespace Telbezo.Data.Views.Components.Pages
{
    [Authorize]
    [Route("/employeemasterdata")]
    [Layout(typeof(CanExecuteLayout))]
    public class EmployeeMasterdata : ComponentBase
    {
        /// <summary>
        /// Null when the query string carries no subjectId, which leaves the page with just its
        /// title.
        /// </summary>
        [SupplyParameterFromQuery] Guid? subjectId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, "Telbezo");
            }));
            builder.CloseComponent();

            if (subjectId.HasValue)
            {
                builder.OpenComponent<CanExecuteComponent>(3);
                // Both child components sit inside this one wrapper, so they share the same
                // CanExecute container.
                builder.AddComponentParameter(4, "CanExecute", CanExecuteContainer.AlwaysTrue);
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenElement(6, "div");
                    childBuilder.AddAttribute(7, "class", "max-w-(--breakpoint-md)");
                    childBuilder.OpenComponent<EmployeeMasterdataComponent>(8);
                    childBuilder.AddComponentParameter(9, "SubjectId", subjectId);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(10, "\r\n\r\n            ");
                    childBuilder.OpenComponent<BranchesEmployeeComponent>(11);
                    childBuilder.AddComponentParameter(12, "SubjectId", subjectId);
                    childBuilder.CloseComponent();
                    childBuilder.CloseElement();
                }));
                builder.CloseComponent();
            }
        }
    }
}
