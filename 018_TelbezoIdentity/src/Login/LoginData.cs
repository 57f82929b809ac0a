using Telbezo.Identity.SecondFactor;

namespace Telbezo.Identity.Login;
public record LoginData(string Username, string Password, string ClientId, ClientInfo ClientInfo = null) {
    /// <summary>
    /// Null user name yields empty string; ToLower follows the current culture.
    /// </summary>
    public string UserName_Lower => Username?.ToLower() ?? string.Empty;

    /// <summary>The tenant asked for at sign-in; empty lets a user of one tenant omit it.</summary>
    public string Tenant { get; init; } = string.Empty;
}
