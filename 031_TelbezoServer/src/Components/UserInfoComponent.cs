/*
 * Loads the signed-in user's display data when the component initialises. It issues antiforgery
 * tokens for the current request and reads the subject id, features, roles, login scheme and demo
 * markers from the user's claims. It resolves the user's name through an information provider and
 * derives permissions through a claims wrapper scoped to the site authority. Client OS details
 * come from the request headers. Logout only sets a flag that resets itself after a delay.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Data.InformationProvider;
using Telbezo.Server.Services;
using Uri = System.Uri;

namespace Telbezo.Server.Components;

public partial class UserInfoComponent : ComponentBase
{
    private AntiforgeryTokenSet token;

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; }
    [Inject]
    private IAntiforgery Xsrf { get; set; }
    [Inject]
    private IInformationProviderFactory InformationProviderFactory { get; set; }
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private ICmdQryEngine CmdQryEngine { get; set; }

    public bool HighlightRegister { get; set; }

    public string ReturnUrl { get; set; }
    public string Name { get; set; }
    public string OS { get; set; }
    public bool IsEarlyAndroid { get; set; }
    public bool IsDemo { get; set; } = true;
    public bool IsLogoutStarted { get; private set; }

    public string Features { get; set; }

    public string Permissions { get; set; }

    public string Roles { get; set; }

    protected override async Task OnInitializedAsync() {
        // Needs a live HttpContext, so this only works while the component is initialised inside
        // an HTTP request.
        token = Xsrf.GetAndStoreTokens(contextAccessor.HttpContext);
        ReturnUrl = NavigationManager.Uri;
        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        var user = authState.User;

        // The first "subjectid" claim is parsed; with no such claim the null value goes to
        // Uid.Parse.
        var subjectId = Uid.Parse(user.Claims.Where(x => x.Type == "subjectid").Select(x => x.Value).FirstOrDefault());

        var tenant = user.Claims.Where(x => x.Type == "ltenant")
            .Any(x => x.Value.Contains("demo", StringComparison.OrdinalIgnoreCase));
        var name = user.Claims.Where(x => x.Type == "name")
            .Any(x => x.Value.Contains("demo", StringComparison.OrdinalIgnoreCase));
        // Demo mode needs both an "ltenant" claim and a "name" claim containing "demo", in any
        // case; IsDemo starts true until this runs.
        IsDemo = tenant && name;
        
        Name = await InformationProviderFactory.OfName().GetAsync(subjectId);
        Features = string.Join(", ", user.Claims.Where(x => x.Type == "feature").Select(x => x.Value));
        var authority = new Uri(NavigationManager.BaseUri).GetLeftPart(UriPartial.Authority);
        var permissions = new TelbezoClaimsPrincipalWrapper(user, authority)
            .GetPermission<Permissions>();
        Permissions = $"{permissions}";
        Roles = string.Join(", ", user.Claims.Where(x => x.Type == "role").Select(x => x.Value));

        var authType = user.Claims.Where(x => x.Type == Constants.ClaimForLoginAuthenticationScheme).Select(x => x.Value).FirstOrDefault();
        // The register link is highlighted only when the login scheme claim is exactly
        // "OpenIdConnect.ldf".
        HighlightRegister = authType == "OpenIdConnect.ldf";
        var info = contextAccessor.HttpContext.Request.GetClientInfo();
        IsEarlyAndroid = info.IsEarlyAndroid();
        // With no client info this yields a single space.
        OS = info?.OS + " " + info?.OS_Major;
            
        // Runs without awaiting, so initialisation finishes before it completes.
        CmdQryEngine.ExecuteAsync(new KickIdentity());

    }

    private void Logout() {
        IsLogoutStarted = true;
        // The flag stays set for 18 seconds and is then cleared, with a re-render marshalled
        // through InvokeAsync because the continuation runs off the render thread.
        Task.Delay(18000).ContinueWith(x => {
            IsLogoutStarted = false;   
            InvokeAsync(() => StateHasChanged());
        });
    }
}
