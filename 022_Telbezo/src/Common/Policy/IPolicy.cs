using System.Security.Claims;
using Telbezo.Common.Session;

namespace Telbezo.Common.Policy;

/// <summary>
/// Works out the permissions of a signed-in user.
/// </summary>
public interface IPolicy
{
    Task<PolicyResult> Evaluate(ClaimsPrincipal user);
}

public sealed record PolicyResult(Permissions Permissions)
{
    public static PolicyResult Empty { get; } = new(Permissions.None);

    public bool HasPermission(Permissions permission) => (Permissions & permission) == permission;
}
