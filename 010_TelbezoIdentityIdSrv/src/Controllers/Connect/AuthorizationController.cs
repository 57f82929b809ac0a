/*
 * Runs the OpenIddict pass-through endpoints and turns a cookie login into tokens. An authorize
 * request without a valid login cookie is sent to the login pages with a return URL that points
 * back to the same authorize request. Once the cookie exists, the request is signed in through
 * OpenIddict. The device verification endpoint follows the same path. The token endpoint either
 * builds a principal for a headless client or reuses the principal stored in a code, refresh or
 * device token. CreatePrincipal builds every principal that OpenIddict signs in. The session flag
 * SessionCancelled is shared with WellatiaController.Cancel, which sets it for Authorize to
 * consume.
 */
using System.Security.Claims;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;
using Telbezo.Identity.IdSrv.Wellatia;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace Telbezo.Identity.IdSrv.Controllers.Connect;

/// <summary>
/// The endpoints OpenIddict passes through (authorize, token, userinfo, verify) plus the login
/// entry and the error page. Users sign in with the cookie ("Cookies") of the wellatia or bravizo
/// login; their claims go into the tokens. Userinfo adds the profile claims of the login that
/// signed the user in: wellatia when the user has a login tenant ("ltenant"), bravizo otherwise.
/// </summary>
public class AuthorizationController(IOpenIddictApplicationManager applicationManager, ILogger<AuthorizationController> logger) : Controller
{
    /// <summary>
    /// Only the presence of this session key matters; its value is never read.
    /// </summary>
    public const string SessionCancelled = "cancelled";

    [HttpGet("~/connect/authorize"), HttpPost("~/connect/authorize"), IgnoreAntiforgeryToken]
    public async Task<IActionResult> Authorize()
    {
        // The request is the one OpenIddict extracted in pass-through mode; without it the
        // endpoint cannot answer, so the method throws.
        var request = HttpContext.GetOpenIddictServerRequest() ?? throw new InvalidOperationException("No OpenID Connect request.");

        // The login page's cancel sends the user back here; the client then gets access_denied.
        if (HttpContext.Session.GetString(SessionCancelled) is not null)
        {
            // The flag is removed first, so the next authorize request in this session starts a
            // normal login instead of being refused again.
            HttpContext.Session.Remove(SessionCancelled);
            // Forbid on the OpenIddict scheme makes OpenIddict send access_denied to the client as
            // an OpenID Connect error response, rather than returning a plain 403.
            return Forbid(new AuthenticationProperties(new Dictionary<string, string?>
            {
                [OpenIddictServerAspNetCoreConstants.Properties.Error] = Errors.AccessDenied,
                [OpenIddictServerAspNetCoreConstants.Properties.ErrorDescription] = "Abbruch",
            }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        // This call only reads the login cookie; it does not redirect.
        var result = await HttpContext.AuthenticateAsync(CookieAuthenticationDefaults.AuthenticationScheme);
        // prompt=login forces a new login even when the cookie is valid.
        if (!result.Succeeded || request.HasPromptValue(PromptValues.Login))
        {
            // prompt=none allows no login UI, so the client gets login_required instead of a
            // redirect.
            if (request.HasPromptValue(PromptValues.None))
                return ForbidWith(Errors.LoginRequired, "Der Benutzer ist nicht angemeldet.");
            // The return URL rebuilds the authorize request from the form fields on a POST or from
            // the query on a GET. For example, a POST with client_id=a and scope=openid comes back
            // as /connect/authorize?client_id=a&scope=openid.
            var properties = new AuthenticationProperties { RedirectUri = Request.PathBase + Request.Path + QueryString.Create(Request.HasFormContentType ? Request.Form : Request.Query) };
            properties.SetParameter("client_id", request.ClientId);
            // The cookie challenge redirects to the cookie's login path, Login below, carrying
            // this return URL.
            return Challenge(properties, CookieAuthenticationDefaults.AuthenticationScheme);
        }

        // Clients are registered with implicit consent, so there is no consent step. The cookie
        // claims plus the requested scopes become the token principal.
        return SignIn(CreatePrincipal(result.Principal!.Claims, request.GetScopes()), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
    }

    [HttpPost("~/connect/token"), IgnoreAntiforgeryToken, Produces("application/json")]
    public async Task<IActionResult> Exchange()
    {
        var request = HttpContext.GetOpenIddictServerRequest() ?? throw new InvalidOperationException("No OpenID Connect request.");

        // A client credentials request has no user: the client itself is the subject. Only
        // confidential clients hold this permission (see Worker).
        if (request.IsClientCredentialsGrantType())
        {
            var application = await applicationManager.FindByClientIdAsync(request.ClientId!) ?? throw new InvalidOperationException("Unknown client.");
            // The name falls back to the client id when the application has no display name.
            // client_type marks the token as belonging to a machine client.
            var claims = new[]
            {
                new Claim(Claims.Subject, request.ClientId!),
                new Claim(Claims.Name, await applicationManager.GetDisplayNameAsync(application) ?? request.ClientId!),
                new Claim("client_type", "headless"),
            };
            return SignIn(CreatePrincipal(claims, request.GetScopes()), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        // For these grants, OpenIddict restores the principal stored in the presented code,
        // refresh token or device code.
        if (request.IsAuthorizationCodeGrantType() || request.IsRefreshTokenGrantType() || request.IsDeviceCodeGrantType())
        {
            var result = await HttpContext.AuthenticateAsync(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
            // A null principal means the token is no longer valid, for example after
            // LogoutStrategy revoked the user's authorizations.
            if (result.Principal is null)
                return ForbidWith(Errors.InvalidGrant, "Der Token ist nicht mehr gültig.");
            // Scopes come from the stored principal, not from the request, so a refresh keeps the
            // originally granted scopes. CreatePrincipal drops the old timing and issuer claims,
            // so they are issued fresh.
            return SignIn(CreatePrincipal(result.Principal.Claims, result.Principal.GetScopes()), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        // Any other grant type, such as password, ends here.
        return ForbidWith(Errors.UnsupportedGrantType, "Dieser Grant-Type wird nicht unterstützt.");
    }

    [HttpGet("~/connect/userinfo"), HttpPost("~/connect/userinfo"), IgnoreAntiforgeryToken, Produces("application/json")]
    public async Task<IActionResult> Userinfo()
    {
        // OpenIddict validates the access token; its claims become the principal.
        var result = await HttpContext.AuthenticateAsync(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        if (result.Principal is null)
            return Challenge(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);

        // Claims starting with oi_ are OpenIddict's internal claims and are never returned to the
        // client.
        var claims = result.Principal.Claims.Where(x => !x.Type.StartsWith("oi_")).ToList();
        // The key must match the keyed IProfileService registrations. A token with an ltenant
        // claim comes from the wellatia login.
        var login = claims.Any(x => x.Type == "ltenant") ? "wellatia" : "bravizo";
        try
        {
            // A missing keyed service throws here and is caught below, just like a profile
            // failure, so userinfo still returns the token claims.
            var profileService = HttpContext.RequestServices.GetRequiredKeyedService<IProfileService>(login);
            claims.AddRange(await profileService.GetProfileDataAsync([.. claims]));
        }
        catch (Exception e)
        {
            logger.LogWarning(e, "Userinfo: profile data of {login}", login);
        }

        // Claims are grouped by type and their values de-duplicated; one distinct value becomes a
        // string, several become an array. For example, role=a, role=b, name=x, name=x gives
        // {"role":["a","b"],"name":"x"}.
        var response = claims.GroupBy(x => x.Type).ToDictionary(
            x => x.Key,
            x => x.Select(c => c.Value).Distinct().ToArray() is var values && values.Length == 1 ? (object)values[0] : values);
        return Ok(response);
    }

    [HttpGet("~/connect/verify"), HttpPost("~/connect/verify"), IgnoreAntiforgeryToken]
    public async Task<IActionResult> Verify()
    {
        // OpenIddict resolves the user code in the request to the principal of the pending device
        // authorization.
        var device = await HttpContext.AuthenticateAsync(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        if (device.Principal is null)
            return BadRequest("Der Code ist ungültig oder abgelaufen.");

        var user = await HttpContext.AuthenticateAsync(CookieAuthenticationDefaults.AuthenticationScheme);
        if (!user.Succeeded)
        {
            // The return URL keeps the original query, including the user code, so after login the
            // browser comes back to this verification.
            var properties = new AuthenticationProperties { RedirectUri = Request.PathBase + Request.Path + Request.QueryString };
            // The client id is taken from the device principal, because the verification request
            // does not carry one.
            properties.SetParameter("client_id", device.Principal.GetClaim(Claims.ClientId));
            return Challenge(properties, CookieAuthenticationDefaults.AuthenticationScheme);
        }

        // The user's cookie claims are combined with the scopes requested by the device. After
        // approval, the browser goes to the wellatia completion page.
        return SignIn(CreatePrincipal(user.Principal!.Claims, device.Principal.GetScopes()),
            new AuthenticationProperties { RedirectUri = Request.PathBase + "/wellatia/devicecodeflowdone" },
            OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
    }

    /// <summary>The cookie's login path: goes on to the wellatia login with the same query.</summary>
    [HttpGet("~/connect/login")]
    public IActionResult Login() => Redirect(Request.PathBase + "/wellatia/login" + Request.QueryString);

    /// <summary>A login error: the login page shows the message left in the session.</summary>
    [HttpGet("~/error"), HttpPost("~/error"), IgnoreAntiforgeryToken]
    public IActionResult Error([FromQuery(Name = "client_id")] string? clientId, [FromQuery] string? returnUrl)
    {
        // The message itself is already in the session, where WellatiaController.Error put it.
        // Note that the incoming returnUrl is forwarded as ReturnUrl.
        var url = Request.PathBase + "/wellatia/login";
        if (!string.IsNullOrEmpty(clientId)) url = QueryHelpers.AddQueryString(url, "client_id", clientId);
        if (!string.IsNullOrEmpty(returnUrl)) url = QueryHelpers.AddQueryString(url, "ReturnUrl", returnUrl);
        return Redirect(url);
    }

    /// <summary>
    /// This builds the same error response shape as the cancel branch in Authorize, with a
    /// caller-chosen error code.
    /// </summary>
    private IActionResult ForbidWith(string error, string description) =>
        Forbid(new AuthenticationProperties(new Dictionary<string, string?>
        {
            [OpenIddictServerAspNetCoreConstants.Properties.Error] = error,
            [OpenIddictServerAspNetCoreConstants.Properties.ErrorDescription] = description,
        }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);

    /// <summary>Every claim goes into both the access and the identity token.</summary>
    private static ClaimsPrincipal CreatePrincipal(IEnumerable<Claim> claims, IEnumerable<string> scopes)
    {
        // The filter drops OpenIddict's oi_ claims and the audience, time and issuer claims, so
        // OpenIddict sets them anew. Each claim is copied into a new Claim. Name and role use the
        // OpenID Connect claim types.
        var identity = new ClaimsIdentity(
            claims.Where(x => !x.Type.StartsWith("oi_") && x.Type is not (Claims.Audience or Claims.ExpiresAt or Claims.IssuedAt or Claims.NotBefore or Claims.Issuer))
                  .Select(x => new Claim(x.Type, x.Value, x.ValueType)),
            OpenIddictServerAspNetCoreDefaults.AuthenticationScheme, Claims.Name, Claims.Role);
        identity.SetScopes(scopes);
        // Resources are the granted API scopes; OpenIddict uses them as access token audiences.
        // For example, the scopes openid profile tdapi give the resource tdapi.
        identity.SetResources(identity.GetScopes().Intersect(Worker.ApiScopes));
        // Every claim, including sid and ltenant, goes into both tokens.
        identity.SetDestinations(_ => [Destinations.AccessToken, Destinations.IdentityToken]);
        return new ClaimsPrincipal(identity);
    }
}
