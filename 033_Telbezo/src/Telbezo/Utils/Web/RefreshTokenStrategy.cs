/*
 * Refreshes the OpenID Connect tokens stored in a cookie authentication ticket as they near
 * expiry. Run is throttled by a memory cache keyed by the refresh token and by one async lock
 * shared by all calls on this instance, so concurrent requests for a session trigger at most one
 * refresh. Client credentials come either from a callback that maps the stored redirect URI to a
 * client id and secret, or, with the second constructor, from the registered OpenIdConnect options
 * plus a secret lookup. On success the new tokens are written back and the cookie is marked for
 * renewal; on a failure close to expiry the user is signed out.
 */
using Duende.IdentityModel.Client;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Telbezo.Utils.Web;

public class RefreshTokenStrategy
{
    /// <summary>
    /// idSrv is the base to which /connect/token is appended; clientIdByRedirect receives the
    /// redirect URI stored in the ticket.
    /// </summary>
    public RefreshTokenStrategy(string idSrv, Func<string, (string clientId, string secret)> clientIdByRedirect,
        IMemoryCache cache, ILogger<RefreshTokenStrategy> logger)
    {
        _idSrv = idSrv;
        _clientIdByRedirect = clientIdByRedirect;
        _cache = cache;
        _logger = logger;
    }

    /// <summary>
    /// For programs with one OpenID Connect client: its id and the identity server come from the
    /// OpenIdConnect options of the request; the secret is looked up by client id.
    /// </summary>
    public RefreshTokenStrategy(Func<string, string> secretByClientId, IMemoryCache cache, ILogger<RefreshTokenStrategy> logger)
        : this(string.Empty, null!, cache, logger)
    {
        _secretByClientId = secretByClientId;
    }

    private Func<string, string>? _secretByClientId;

    private (string idSrv, string clientId, string secret) FromOpenIdConnectOptions(Microsoft.AspNetCore.Http.HttpContext httpContext)
    {
        // Reads the options of the default OpenIdConnect scheme. A missing service or missing
        // values become empty strings, and a trailing slash is trimmed from Authority so that the
        // token address has a single slash.
        var o = httpContext.RequestServices.GetService<IOptionsMonitor<OpenIdConnectOptions>>()?.Get(OpenIdConnectDefaults.AuthenticationScheme);
        var clientId = o?.ClientId ?? string.Empty;
        return ((o?.Authority ?? string.Empty).TrimEnd('/'), clientId, _secretByClientId?.Invoke(clientId) ?? string.Empty);
    }

    private string _idSrv;
    private Func<string, (string, string)> _clientIdByRedirect;
    private IMemoryCache _cache;
    private ILogger<RefreshTokenStrategy> _logger;

    public async Task Run(PrincipalContext<CookieAuthenticationOptions> context)
    {
        // This check without the lock lets most requests return at once while a cache entry for
        // the session exists.
        if (_cache.TryGetValue(GetKey(context), out _)) return;

        //await locked But avoid multiples requests in long time
        using ((await _lock.LockAsync()))
        {
            //Revalida caso tenha recebido requisiçoes simultaneas
            if (_cache.TryGetValue(GetKey(context), out _)) return;

            var key = GetKey(context);
            // The one-second entry is all that remains when a later check returns early, so a
            // session without expires_at, IssuedUtc, a refresh token or a redirect URI is examined
            // at most once per second.
            _cache.Set(key, true, TimeSpan.FromSeconds(1));

            var expiresAt = context.Properties.GetTokenValue("expires_at");
            if (string.IsNullOrEmpty(expiresAt))
            {
                _logger.LogWarning("missing expires_at");
                return;
            }

            _logger.LogDebug("expires at {date}", expiresAt);
            if (context.Properties.IssuedUtc == null)
            {
                _logger.LogWarning("missing IssuedUtc");
                return;
            }

            _logger.LogDebug("IssuedUtc {date}", context.Properties.IssuedUtc);

            var start = context.Properties.IssuedUtc!.Value;
            var end = DateTimeOffset.Parse(expiresAt);
            var seconds = end.Subtract(DateTimeOffset.UtcNow).TotalSeconds;
            // Refresh happens when the token is already expired, when the ticket was issued more
            // than three hours ago, or when start + remaining/2 <= now, which holds once a third
            // of the lifetime has passed. Example: issued 10:00, expires 11:00, now 10:20: seconds
            // = 2400 and half = 10:20, so a refresh starts; at 10:10 half = 10:25 and nothing
            // happens.
            var half = start.AddSeconds(seconds / 2.0);

            if (seconds < 0 || half <= DateTimeOffset.UtcNow || start < DateTimeOffset.UtcNow.AddHours(-3))
            {
                _logger.LogInformation("refreshToken start");
                var refreshToken = context.Properties.GetTokenValue("refresh_token");
                if (string.IsNullOrWhiteSpace(refreshToken))
                {
                    return;
                }

                // The redirect URI is read from the ticket items under the
                // OpenIdConnect.Code.RedirectUri key; a session without it is never refreshed.
                var redirectUri = context.Properties.Items.TryGetValue("OpenIdConnect.Code.RedirectUri", out var storedRedirect)
                    ? storedRedirect ?? string.Empty
                    : string.Empty;
                if (string.IsNullOrEmpty(redirectUri))
                {
                    _logger.LogWarning("missing redirectUri");
                    return;
                }

                var idSrv = _idSrv;
                string clientId, secret;
                if (_clientIdByRedirect != null) (clientId, secret) = _clientIdByRedirect(redirectUri);
                else (idSrv, clientId, secret) = FromOpenIdConnectOptions(context.HttpContext);
                _logger.LogDebug("new RefreshTokenRequest for client '{clientid}'", clientId);
                var httpClient = new HttpClient();
                var request = new RefreshTokenRequest
                {
                    Address = $"{idSrv}/connect/token",
                    ClientId = clientId,
                    ClientSecret = secret,
                    RefreshToken = refreshToken
                };

                var response = await httpClient.RequestRefreshTokenAsync(request);
                if (!response.IsError)
                {
                    var expires = DateTimeOffset.UtcNow.AddSeconds(response.ExpiresIn);
                    context.Properties.UpdateTokenValue("expires_at", expires.ToString());
                    context.Properties.UpdateTokenValue("access_token", response.AccessToken ?? string.Empty);
                    context.Properties.UpdateTokenValue("refresh_token", response.RefreshToken ?? string.Empty);
                    // Only a CookieValidatePrincipalContext can be told to renew, which reissues
                    // the cookie so that the updated tokens persist.
                    if (context is CookieValidatePrincipalContext cvpc) cvpc.ShouldRenew = true;
                    _logger.LogDebug("refreshToken done");
                }
                else
                {
                    // This exact description is logged as information and every other error as an
                    // error.
                    if (response.ErrorDescription == "The authorization associated with the refresh token is no longer valid.")
                    {
                        _logger.LogInformation("refreshToken failed: {error}, {desc}", response.Error,
                            response.ErrorDescription);
                    }
                    else
                    {
                        _logger.LogError("refreshToken failed: {error}, {desc}", response.Error,
                            response.ErrorDescription);
                    }

                    // A failed refresh signs the user out only when less than 600 seconds remained
                    // or the token had already expired; otherwise the current token keeps working
                    // and the next attempt waits for the cache entry below to expire.
                    if (seconds < 600)
                    {
                        if (context is CookieValidatePrincipalContext cvpc) cvpc.RejectPrincipal();
                        await context.HttpContext.SignOutAsync();
                    }
                }
            }

            // The key taken before the refresh holds the old refresh token, while GetKey now
            // returns the new one if a refresh succeeded, so both are blocked. Each entry lasts
            // half of the remaining seconds, or 60 seconds once expired: seconds = 2400 gives
            // 1200.
            _cache.Set(key, true, TimeSpan.FromSeconds(seconds > 0 ? seconds / 2 : 60));
            _cache.Set(GetKey(context), true, TimeSpan.FromSeconds(seconds > 0 ? seconds / 2 : 60));
        }
    }

    /// <summary>
    /// One lock per instance serializes refresh checks across all sessions, not only within one
    /// session.
    /// </summary>
    private readonly AsyncLock _lock = new AsyncLock();

    private string GetKey(PrincipalContext<CookieAuthenticationOptions> ctx)
    {
        // Sessions without a refresh token all map to the empty key and so share one cache entry.
        return ctx.Properties.GetTokenValue("refresh_token") ?? string.Empty;
    }
}
