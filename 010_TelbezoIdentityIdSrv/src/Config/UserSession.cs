/*
 * Overrides session-id creation so a fresh id is generated whenever none exists yet or the
 * signed-in subject differs from the one being signed in. The chosen id is written to the session
 * cookie, and the principal and properties are stored on the session.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using IdentityServer4.Configuration;
using IdentityServer4.Extensions;
using IdentityServer4.Services;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Telbezo.Identity.IdSrv.Config;

public class UserSession : DefaultUserSession
{
    public UserSession(
        IHttpContextAccessor httpContextAccessor,
        IAuthenticationHandlerProvider handlers,
        IdentityServerOptions options,
        ISystemClock clock,
        ILogger<IUserSession> logger) : base(httpContextAccessor, handlers, options, clock, logger)
    {
    }

    public override async Task<string> CreateSessionIdAsync(
        ClaimsPrincipal principal,
        AuthenticationProperties properties)
    {
        if (principal == null)
            throw new ArgumentNullException(nameof(principal));
        if (properties == null)
            throw new ArgumentNullException(nameof(properties));

        // Returns the currently authenticated user, if any. A null user makes "before" null.
        var newUser = await GetUserAsync();
        var before = newUser?.GetSubjectId();
        var after = principal.GetSubjectId();
        // Example: user "a" is signed in and "b" signs in. The ids differ, so "b" gets a new GUID
        // instead of inheriting the session id of "a". The same subject keeps its existing id.
        if (properties.GetSessionId() == null || before != after)
        {
            properties.SetSessionId(Guid.NewGuid().ToString());
        }
        var sessionId = properties.GetSessionId();

        // The cookie is issued with the final id before the principal and properties are replaced.
        IssueSessionIdCookie(sessionId);
        Principal = principal;
        Properties = properties;

        return sessionId;
    }
}
