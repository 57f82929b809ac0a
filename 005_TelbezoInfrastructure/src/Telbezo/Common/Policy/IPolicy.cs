using System.Security.Claims;
using Telbezo.Common.Session;

namespace Telbezo.Common.Policy;

/// <summary>
/// Decides from a user's claims which permissions the user holds.
/// </summary>
public interface IPolicy
{
    Task<PolicyResult> Evaluate(ClaimsPrincipal user);
}

/// <summary>
/// The permissions one policy grants.
/// </summary>
public class PolicyResult(Permissions permissions)
{
    public static PolicyResult Empty { get; } = new(Permissions.None);

    public Permissions Permissions { get; } = permissions;
}
