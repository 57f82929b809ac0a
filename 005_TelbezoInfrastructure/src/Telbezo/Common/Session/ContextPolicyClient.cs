using System.Security.Claims;
using Telbezo.Common.Policy;

namespace Telbezo.Common.Session;

/// <summary>
/// Evaluates the registered policies for the signed-in user; a permission is held when the
/// united results of all policies contain each of its flags.
/// </summary>
public class ContextPolicyClient(IAuthenticationContext authenticationContext, IEnumerable<IPolicy> policies) : IContextPolicyClient
{
    public async Task<bool> HasPermission(Enum permission)
    {
        if (permission == null || await authenticationContext.GetPrincipal() is not ClaimsPrincipal user)
        {
            return false;
        }

        var granted = Permissions.None;
        foreach (var policy in policies)
        {
            granted |= (await policy.Evaluate(user)).Permissions;
        }

        var wanted = (Permissions)Convert.ToInt64(permission);
        return (granted & wanted) == wanted;
    }
}
