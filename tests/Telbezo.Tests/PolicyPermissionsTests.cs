/*
 * ContextPolicyClient.GetPermissions is given two policies that each grant a fixed Permissions
 * value for any user, and it must return only the requested permissions those grants cover.
 */
using System.Security.Claims;
using Telbezo.Common.Policy;
using Telbezo.Common.Session;

namespace Telbezo.Tests;

public class PolicyPermissionsTests
{
    /// <summary>
    /// The policy ignores the principal and always returns the permissions it was constructed with.
    /// </summary>
    sealed class Grants(Permissions permissions) : IPolicy
    {
        public Task<PolicyResult> Evaluate(ClaimsPrincipal user) => Task.FromResult(new PolicyResult(permissions));
    }

    [Fact]
    public async Task GetPermissions_keeps_only_what_the_policies_grant_together()
    {
        var client = new ContextPolicyClient(new SignedIn(Guid.NewGuid()), [new Grants(Permissions.Care), new Grants(Permissions.Login)]);

        var granted = await client.GetPermissions([Permissions.ViewCare, Permissions.ChangeEmployees, Permissions.SignCare, Permissions.CanLogout]);

        // Out of four requested values, two are kept, and in the order they were requested.
        Assert.Equal([Permissions.ViewCare, Permissions.CanLogout], granted.Cast<Permissions>());
    }
}
