/*
 * Renders the native-app home page for a signed-in user. On initialization it takes the first
 * "subjectid" claim from the authentication state and stores it as the subject id. The render tree
 * then wraps a SubjectEngagements component in a div and passes it that id, a Days value of 6 and
 * FromNativeApp set to true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;


using Telbezo.Server.Components;
using Telbezo.Server.Shared;




namespace Telbezo.Server.NativeAppPages;


[Authorize]
[Route("/nativeApp")]
[Layout(typeof(NativePageLayout))]
public class Home : ComponentBase
{
    private Guid _subjectId;
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-1");
        builder.OpenComponent<SubjectEngagements>(2);
        builder.AddComponentParameter(3, "SubjectId", _subjectId);
        builder.AddComponentParameter(4, "Days", 6);
        builder.AddComponentParameter(5, "FromNativeApp", true);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Reset first, so a user without the claim renders with Guid.Empty.
        _subjectId = Guid.Empty;

        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        var user = authState.User;
        var claim = user.Claims.Where(x => x.Type == "subjectid").Select(x => x.Value).FirstOrDefault();
        if (string.IsNullOrEmpty(claim) == false)
        {
            // Guid.Parse throws a FormatException if the claim value is not a valid GUID.
            _subjectId = Guid.Parse(user.Claims.Where(x => x.Type == "subjectid").Select(x => x.Value).FirstOrDefault());
        }
        
        await base.OnInitializedAsync();
       
    }
}
