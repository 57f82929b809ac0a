using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.AspNetCore;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;

namespace Telbezo.Identity.IdSrv;

/// <summary>
/// Ends the sign-in session (end-session endpoint): revokes the user's authorizations, clears the
/// cookie and lets OpenIddict answer the request (redirect to the post-logout URI). Returns the
/// front-channel logout URIs of the clients the user was signed in to: each "…/signin-oidc"
/// redirect URI of such a client becomes "…/signout-oidc" with iss and sid.
/// </summary>
public class LogoutStrategy(IOpenIddictAuthorizationManager authorizationManager)
{
    public async Task<string[]> LogoutAndGetFrontChannelLogoutUris(HttpContext context)
    {
        var result = await context.AuthenticateAsync(CookieAuthenticationDefaults.AuthenticationScheme);
        var sub = result.Principal?.FindFirst("sub")?.Value;
        var sid = result.Principal?.FindFirst("sid")?.Value;
        var uris = new List<string>();

        if (!string.IsNullOrEmpty(sub))
        {
            var applicationManager = context.RequestServices.GetRequiredService<IOpenIddictApplicationManager>();
            var issuer = $"{context.Request.Scheme}://{context.Request.Host}{context.Request.PathBase}/";
            var applicationIds = new HashSet<string>();
            await foreach (var authorization in authorizationManager.FindBySubjectAsync(sub))
            {
                if (await authorizationManager.GetApplicationIdAsync(authorization) is string applicationId)
                    applicationIds.Add(applicationId);
                await authorizationManager.TryRevokeAsync(authorization);
            }

            foreach (var applicationId in applicationIds)
            {
                var application = await applicationManager.FindByIdAsync(applicationId);
                if (application is null) continue;
                foreach (var redirectUri in await applicationManager.GetRedirectUrisAsync(application))
                {
                    if (!redirectUri.EndsWith("/signin-oidc", StringComparison.OrdinalIgnoreCase)) continue;
                    var uri = redirectUri[..^"signin-oidc".Length] + "signout-oidc";
                    uri = QueryHelpers.AddQueryString(uri, "iss", issuer);
                    uris.Add(string.IsNullOrEmpty(sid) ? uri : QueryHelpers.AddQueryString(uri, "sid", sid));
                }
            }
        }

        await context.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
        if (context.GetOpenIddictServerRequest() is not null)
            await context.SignOutAsync(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme, new AuthenticationProperties { RedirectUri = "/" });
        return [.. uris.Distinct()];
    }
}
