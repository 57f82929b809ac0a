namespace Telbezo.Common.Session;

/// <summary>
/// Gives the signed-in user and the tokens of the current request or circuit.
/// </summary>
public interface IAuthenticationContext
{
    /// <summary>
    /// Null when nobody is signed in or the user cannot be read.
    /// </summary>
    Task<ITelbezoPrincipal?> GetPrincipal();

    /// <summary>
    /// Empty, never null, when no token is stored.
    /// </summary>
    Task<string> GetAccessToken();

    Task<DateTimeOffset?> GetAccessTokenExpiresAt();
}

public static class IAuthenticationContextExtensions
{
    /// <summary>
    /// Headers sent along with every command and query to api2; "access_token" is left out when
    /// there is no token, and "session_id" when the principal has no session.
    /// </summary>
    public static async Task<IDictionary<string, string>> CreateMessageHeaders(this IAuthenticationContext context)
    {
        var headers = new Dictionary<string, string>();
        var token = await context.GetAccessToken();
        if (!string.IsNullOrEmpty(token))
        {
            headers["access_token"] = token;
        }

        var sessionId = (await context.GetPrincipal())?.SessionId;
        if (!string.IsNullOrEmpty(sessionId))
        {
            headers["session_id"] = sessionId;
        }

        return headers;
    }
}
