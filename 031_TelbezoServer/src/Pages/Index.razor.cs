/*
 * Shows the signed-in user's engagements. OnInitializedAsync reads the "subjectid" claim from the
 * authentication state into _subjectId, which stays Guid.Empty if the claim is missing or empty.
 * BuildRenderTree then passes that id to SubjectEngagements with Days fixed at 6. OnNoteSeleted
 * turns a chosen date into a day offset from today and navigates to the tagged-notes route for
 * that note.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Server.Components;


namespace Telbezo.Server.Pages;

[Authorize]

[Route("/")]
public class Index : ComponentBase {

    /// <summary>
    /// Guid.Empty until a non-empty "subjectid" claim is found; it is handed to SubjectEngagements
    /// unchanged.
    /// </summary>
    private Guid _subjectId;

    public Index() {
    }
    [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISystemClock SystemClock { get; set; }
    [Inject] private ILogger<Index> Logger { get; set; }

    private void OnNoteSeleted((Guid noteId, DateTime currentDate) args) {
        // The int cast truncates toward zero. A date two days after today gives 2, a past date
        // gives a negative number, and a date 2.5 days ahead still gives 2.
        int days = (int) args.currentDate.Subtract(SystemClock.LocalNow.Date).TotalDays;
        NavigationManager.NavigateTo($"notes/tagged/{args.noteId}/{days}");
    }

    protected override async Task OnInitializedAsync() {

        // Blazor may render before the awaited call below returns, so the first render can pass
        // Guid.Empty and the component renders again once this method finishes.
        _subjectId = Guid.Empty;

        AuthenticationState authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        ClaimsPrincipal user = authState.User;

        string subjectIdStr = user.Claims
            .Where(x => x.Type == "subjectid")
            .Select(x => x.Value)
            .FirstOrDefault();

        // Guid.Parse throws FormatException if the claim value is not in a GUID format.
        if (!string.IsNullOrEmpty(subjectIdStr)) {
            _subjectId = Guid.Parse(user.Claims
                .Where(x => x.Type == "subjectid")
                .Select(x => x.Value)
                .FirstOrDefault());
        }

        if (NavigationManager == null)
            Logger.LogWarning("NavigationManager == null");
        else
            Logger.LogInformation("NavigationManager ok");

        string loginScheme = user.Claims
            .Where(x => x.Type == Constants.ClaimForLoginAuthenticationScheme)
            .Select(x => x.Value)
            .FirstOrDefault();

        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<SubjectEngagements>(0);
        __builder.AddComponentParameter(1, "SubjectId", _subjectId);
        __builder.AddComponentParameter(2, "Days", 6);
        __builder.CloseComponent();
    }

}
