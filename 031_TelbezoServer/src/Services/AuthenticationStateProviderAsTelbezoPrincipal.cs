/*
 * Adapts the ASP.NET Core authentication state to the application's principal interface, and reads
 * the access token and its expiry stored with the authentication session. GetPrincipal prefers the
 * authenticated user on the current HttpContext and otherwise falls back to the Blazor
 * AuthenticationStateProvider. In either case it pairs the user with a base URL cut down to
 * scheme, host and port.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Server.Services;

public class AuthenticationStateProviderAsTelbezoPrincipal : IAuthenticationContext
{
    public AuthenticationStateProviderAsTelbezoPrincipal(
        AuthenticationStateProvider authenticationStateProvider,
        NavigationManager navigationManager,
        IHttpContextAccessor httpContextAccessor,
        ILogger<AuthenticationStateProviderAsTelbezoPrincipal> logger)
    {
        _authenticationStateProvider = authenticationStateProvider;
        _navigationManager = navigationManager;
        _httpContextAccessor = httpContextAccessor;
        _logger = logger;
    }

    public async Task<string> GetAccessToken()
    {
        // With no HttpContext, a completed null task is awaited instead, and a missing token comes
        // back as an empty string rather than null.
        return await (_httpContextAccessor.HttpContext?.GetTokenAsync("access_token") ?? Task.FromResult<string>(null)) ?? string.Empty;
    }

    public async Task<DateTimeOffset?> GetAccessTokenExpiresAt()
    {
        // A missing value becomes an empty string, which TryParse rejects, so the method returns
        // null both when no expiry is stored and when it cannot be parsed.
        var expires = await (_httpContextAccessor.HttpContext?.GetTokenAsync("expires_at") ?? Task.FromResult<string>(null)) ?? string.Empty;
        if (!DateTimeOffset.TryParse(
                expires,
                out var expiresDateTimeOffset
            ))
        {
            return null;
        }

        return expiresDateTimeOffset;
    }

    public async Task<ITelbezoPrincipal?> GetPrincipal()
    {
        try
        {
            var user = _httpContextAccessor.HttpContext?.User;
            if (user?.Identity is { IsAuthenticated: true })
            {
                _logger?.LogDebug("got user from httpContext");
                // GetLeftPart keeps scheme, host and port and drops the rest. For example,
                // host:5001 is kept while the path /app/x and query ?y=1 are dropped.
                var baseUrl = new Uri(_httpContextAccessor.HttpContext?.Request.GetDisplayUrl())
                    .GetLeftPart(UriPartial.Authority);
                return new TelbezoClaimsPrincipalWrapper(user, baseUrl);
            }
            
            var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
            // Only null is checked here, so a user from the provider is wrapped and returned even
            // when not authenticated.
            if (authState?.User != null)
            {
                _logger?.LogDebug("got user from authState");
                var baseUri = new Uri(_navigationManager.BaseUri).GetLeftPart(UriPartial.Authority);
                return new TelbezoClaimsPrincipalWrapper(authState.User, baseUri);
            }

            return null;
        }
        catch (Exception exc)
        {
            // Any failure in either lookup, including URI construction, is logged and reported as
            // no principal instead of being thrown to the caller.
            _logger?.LogError(exc, exc.GetMsg());
            return null;
        }
    }

    private AuthenticationStateProvider _authenticationStateProvider;
    private NavigationManager _navigationManager;
    private IHttpContextAccessor _httpContextAccessor;
    private ILogger<AuthenticationStateProviderAsTelbezoPrincipal> _logger;
}
