using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Login.Authentication;

/// <summary>
/// Holds the tokens of the signed-in user for the whole client; the principal's endpoint falls
/// back to the identity server's address when the token carries none.
/// </summary>
public class AuthenticationService : IAuthenticationService
{
    private readonly IIdentityInfoProvider _identityInfo;
    private TokenResolved? _token;
    private ITelbezoPrincipal? _principal;

    public AuthenticationService(IIdentityInfoProvider identityInfo) => _identityInfo = identityInfo;

    public event EventHandler? LoggedIn;

    public event EventHandler? LoggedOut;

    public bool IsLoggedIn => _token != null;

    public async Task LoginAsync(TokenResolved token)
    {
        var address = await _identityInfo.GetIdentityAddress();
        _principal = token?.Principal == null ? null : new TelbezoClaimsPrincipalWrapper(token.Principal, address?.GetLeftPart(UriPartial.Authority));
        _token = token;
        LoggedIn?.Invoke(this, EventArgs.Empty);
    }

    public Task LogoutAsync()
    {
        _token = null;
        _principal = null;
        LoggedOut?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }

    public Task<ITelbezoPrincipal?> GetPrincipal() => Task.FromResult(_principal);

    public Task<string> GetAccessToken() => Task.FromResult(_token?.Access ?? string.Empty);

    /// <summary>
    /// The "exp" claim of the principal (Unix seconds); null when it has none.
    /// </summary>
    public Task<DateTimeOffset?> GetAccessTokenExpiresAt() =>
        Task.FromResult(long.TryParse(_token?.Principal?.FindFirst("exp")?.Value, out var s)
            ? DateTimeOffset.FromUnixTimeSeconds(s)
            : (DateTimeOffset?)null);
}
