using System.Security.Claims;
using Telbezo.Common.Policy;
using Telbezo.Common.Session;

namespace Telbezo.Tests;

public class PolicyPermissionsTests
{
    sealed class SignedIn : IAuthenticationContext
    {
        public Task<ITelbezoPrincipal?> GetPrincipal() =>
            Task.FromResult<ITelbezoPrincipal?>(new TelbezoClaimsPrincipalWrapper(new ClaimsPrincipal(new ClaimsIdentity([new Claim("subjectid", Guid.NewGuid().ToString())], "test")), ""));
        public Task<string> GetAccessToken() => Task.FromResult(string.Empty);
        public Task<DateTimeOffset?> GetAccessTokenExpiresAt() => Task.FromResult<DateTimeOffset?>(null);
    }

    sealed class CareGiver : IPolicy
    {
        public Task<PolicyResult> Evaluate(ClaimsPrincipal user) => Task.FromResult(new PolicyResult(Permissions.Login | Permissions.Care));
    }

    [Fact]
    public async Task GetPermissions_keeps_only_what_the_policies_grant()
    {
        var client = new ContextPolicyClient(new SignedIn(), [new CareGiver()]);

        var granted = await client.GetPermissions([Permissions.ViewCare, Permissions.ChangeEmployees, Permissions.SignCare, Permissions.CanLogout]);

        Assert.Equal([Permissions.ViewCare, Permissions.CanLogout], granted.Cast<Permissions>());
    }
}
