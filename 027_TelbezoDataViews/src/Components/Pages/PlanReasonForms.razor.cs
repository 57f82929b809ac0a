/*
 * Shows the forms resolved for a plan reason whose id comes from the route. Initialization
 * resolves a PlanReasonFormContainer through the injected strategy. Rendering then emits one
 * FormComponent per view model in the container's FormVMs, all under a cascading DisableField2
 * flag of true.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Caching.Memory;
using Telbezo.Data.Forms;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Components;
using Telbezo.Data.Scopes;
using Telbezo.Data.Views.Components.Layout;

namespace Telbezo.Data.Views.Components.Pages
{
    [Authorize]
    [Route("/PlanReasonForms/{id:Guid}")]
    public class PlanReasonForms : ComponentBase
    {
        /// <summary>
        /// The route constraint admits only Guid-shaped segments, yet the value arrives as a string
        /// and is parsed again with Uid.TryParse.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = string.Empty;

        [Inject]
        PlanReasonsFormStrategy PlanReasonsFormStrategy { get; set; }

        PlanReasonFormContainer Container { get; set; } = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<bool>>(0);
            builder.AddComponentParameter(1, "Name", "DisableField2");
            builder.AddComponentParameter(2, "Value", true);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(cascadeBuilder =>
            {
                // Iterates whatever container is current, so before resolution it walks the
                // default container built at construction.
                foreach (IFormVM vm in Container.FormVMs)
                {
                    cascadeBuilder.OpenComponent<FormComponent>(4);
                    cascadeBuilder.AddComponentParameter(5, "VM", vm);
                    cascadeBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Resolves only when the strategy is injected, the current container has no form
            // references yet, and Id parses. If parsing fails, the default container stays in
            // place.
            if (PlanReasonsFormStrategy != null
                && Container.FormReferences.Count == 0
                && Uid.TryParse(Id, out var uid))
            {
                Container = await PlanReasonsFormStrategy.Resolve(uid);
            }
        }
    }
}
