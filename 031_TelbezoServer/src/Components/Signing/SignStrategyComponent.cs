/*
 * Prepares the injected SignStrategy for the subject and date given as parameters, then hands that
 * strategy to SignComponent for display.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data;
using Telbezo.Module.Care;

namespace Telbezo.Server.Components.Signing
{
    public class SignStrategyComponent : ComponentBase
    {
        [Parameter] public Guid SubjectId { get; set; } = Guid.Empty;
        [Inject] SignStrategy SignStrategy { get; set; }
        [Parameter] public DateTime Date { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Runs once at initialisation, so later changes to SubjectId or Date do not prepare
            // again. Blazor may render before this await completes.
            await SignStrategy.Prepare(SubjectId.ToUidEx(), Date.ToLocalDateEx());
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<SignComponent>(0);                     // Komponente öffnen
            // Only the strategy is passed; SignComponent's SignCode keeps its default value.
            __builder.AddComponentParameter(1, nameof(SignComponent.SignStrategy), SignStrategy);    // Attribut setzen; Property
            __builder.CloseComponent();                                     // Komponente schließen
        }
    }
}
