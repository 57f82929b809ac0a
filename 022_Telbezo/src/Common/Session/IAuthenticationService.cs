using System.Security.Claims;

namespace Telbezo.Common.Session;

/// <summary>
/// The desktop client's sign-in: LoginAsync takes the tokens the login screen resolved, LogoutAsync
/// drops them; both raise their event, and the context answers from the tokens held.
/// </summary>
public interface IAuthenticationService : IAuthenticationContext
{
    event EventHandler LoggedIn;

    event EventHandler LoggedOut;

    bool IsLoggedIn { get; }

    Task LoginAsync(TokenResolved token);

    Task LogoutAsync();
}

/// <summary>
/// Published when a login has resolved its tokens (the last event while logging in).
/// </summary>
public class TokenResolved
{
    public string Access { get; set; }

    public string Identity { get; set; }

    public ClaimsPrincipal Principal { get; set; }
}
