/*
 * Hosts SubjectSearchComponent in interactive server mode with prerendering turned off. On the
 * first render it moves focus to the "searchterm" element through JavaScript. When a subject is
 * picked, a background task records an engagement between the current user's subject and the
 * picked subject. Meanwhile the page navigates straight to that subject's documentation page.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Server.Components;


namespace Telbezo.Server.Pages;

[Authorize]

[Route("/search")]
[Search.ServerWithoutPrerenderAttribute]
public class Search : ComponentBase {

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ICmdQryEngine cmdQryEngine { get; set; }
    [Inject] private AuthenticationStateProvider AuthenticationStateProvider {
        get; set;
    }

    private void OnSubjectSeleted(Guid subjectId) {

        // The task runs unawaited. Navigation proceeds without waiting for the command, and any
        // exception it throws never reaches this page.
        _ = Task.Run(async () => {
            AuthenticationState authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            ClaimsPrincipal user = authState.User;
            // Add engagement
            await cmdQryEngine.ExecuteAsync(new SetSubjectEngagementCommand {
                ContextId = EngagementContexts.Ohne,
                Date = Data.LocalDate.Today,
                EngagedAtSubjectId = subjectId.ToUidEx(),
                SubjectId = Uid.Parse(user.Claims
                    .Where(x => x.Type == "subjectid")
                    .Select(x => x.Value)
                    .FirstOrDefault())
            });

        });

        // The interpolation inserts a literal 0, so the route becomes
        // "subject/{subjectId}/doku/0".
        NavigationManager.NavigateTo($"subject/{subjectId}/doku/{0}");
    }

    [Inject] private IJSRuntime JSRuntime { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender) {
        if (firstRender) 
            await JSRuntime.InvokeVoidAsync("window.jsfunction.focusElement", "searchterm");
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<SubjectSearchComponent>(0);
        // Creating the callback with this as receiver makes Blazor re-render this component after
        // OnSubjectSeleted runs.
        __builder.AddComponentParameter(1, "OnSubjectSelected", EventCallback.Factory.Create<Guid>(this, OnSubjectSeleted));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Passing false to InteractiveServerRenderMode switches off prerendering for any component
    /// that carries this attribute.
    /// </summary>
    private sealed class ServerWithoutPrerenderAttribute : RenderModeAttribute {
        private static IComponentRenderMode ModeImpl => new InteractiveServerRenderMode(false);

        public override IComponentRenderMode Mode => ModeImpl;
    }

}
