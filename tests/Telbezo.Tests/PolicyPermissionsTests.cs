using System.Security.Claims;
using Telbezo.Common.Policy;
using Telbezo.Common.Session;

namespace Telbezo.Tests;

public class PolicyPermissionsTests
{
    sealed class CareGiver : IPolicy
    {
        public Task<PolicyResult> Evaluate(ClaimsPrincipal user) => Task.FromResult(new PolicyResult(Permissions.Login | Permissions.Care));
    }

    [Fact]
    public async Task GetPermissions_keeps_only_what_the_policies_grant()
    {
        var client = new ContextPolicyClient(new SignedIn(Guid.NewGuid()), [new CareGiver()]);

        var granted = await client.GetPermissions([Permissions.ViewCare, Permissions.ChangeEmployees, Permissions.SignCare, Permissions.CanLogout]);

        Assert.Equal([Permissions.ViewCare, Permissions.CanLogout], granted.Cast<Permissions>());
    }
}
