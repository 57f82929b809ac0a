/*
 * Exposes the current request's authentication data through IAuthenticationContext, reading
 * everything from the HttpContext that IHttpContextAccessor supplies at call time. The access
 * token and its expiry come from tokens stored by ASP.NET Core authentication. The principal wraps
 * the request user together with the request authority. Without an HttpContext, the methods return
 * an empty token, a null expiry or a null principal.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Data.Views;

public class AuthenticationStateProviderAsTelbezoPrincipal: IAuthenticationContext
{
    private IHttpContextAccessor? _httpContextAccessor;
    private ILogger<AuthenticationStateProviderAsTelbezoPrincipal>? _logger;

    public AuthenticationStateProviderAsTelbezoPrincipal(IHttpContextAccessor httpContextAccessor, ILogger<AuthenticationStateProviderAsTelbezoPrincipal> logger)
    {
        _httpContextAccessor = httpContextAccessor;
        _logger = logger;
    }

    public async Task<string> GetAccessToken()
    {
        if (_httpContextAccessor!.HttpContext == null) return string.Empty;
        return await _httpContextAccessor.HttpContext.GetTokenAsync("access_token") ?? string.Empty;
    }

    public async Task<ITelbezoPrincipal?> GetPrincipal()
    {
        try
        {
            if (_httpContextAccessor?.HttpContext?.User?.Identity != null &&
            _httpContextAccessor.HttpContext.User.Identity.IsAuthenticated)
            {
                // GetLeftPart(UriPartial.Authority) keeps only scheme, host and port, dropping
                // path and query.
                var authority = new Uri(_httpContextAccessor.HttpContext?.Request.GetDisplayUrl()!).GetLeftPart(UriPartial.Authority);

                return new TelbezoClaimsPrincipalWrapper(_httpContextAccessor.HttpContext!.User, authority);
            }
        }
        catch (Exception ex)
        {
            // Any failure while building the principal is logged and falls through to the null
            // result instead of propagating.
            _logger?.LogError(ex, ex.GetMsg());
        }

        return await Task.FromResult<ITelbezoPrincipal?>(null);
    }

    public async Task<DateTimeOffset?> GetAccessTokenExpiresAt()
    {
        if (_httpContextAccessor?.HttpContext == null)
            return null;

        // A missing expires_at token becomes an empty string, which fails to parse, so absent and
        // unparsable values both give null.
        if (DateTimeOffset.TryParse(await _httpContextAccessor.HttpContext.GetTokenAsync("expires_at")
            ?? string.Empty, out var ret))
        {
            return ret;
        }

        return null;
    }
}
