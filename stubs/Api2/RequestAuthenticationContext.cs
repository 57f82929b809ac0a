// Stand-in for api2: the user of a request, as its engines are asked for him (022 IAuthenticationContext).
using Microsoft.AspNetCore.Http;
using Telbezo.Common.Session;

namespace Api2;

/// <summary>
/// The principal of the validated bearer token (claims as the identity server issued them: sub,
/// ltenant, ...).
/// </summary>
public class RequestAuthenticationContext(HttpContext httpContext) : IAuthenticationContext
{
    public Task<ITelbezoPrincipal?> GetPrincipal() => Task.FromResult<ITelbezoPrincipal?>(
        httpContext.User.Identity?.IsAuthenticated == true
            ? new TelbezoClaimsPrincipalWrapper(httpContext.User, $"{httpContext.Request.Scheme}://{httpContext.Request.Host}")
            : null);

    public Task<string> GetAccessToken()
    {
        var header = httpContext.Request.Headers.Authorization.ToString();
        return Task.FromResult(header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : string.Empty);
    }

    public Task<DateTimeOffset?> GetAccessTokenExpiresAt() => Task.FromResult<DateTimeOffset?>(null);
}
