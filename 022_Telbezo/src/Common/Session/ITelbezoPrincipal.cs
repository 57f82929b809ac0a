using System.Security.Principal;
using Telbezo.Data;

namespace Telbezo.Common.Session;

/// <summary>
/// The signed-in user with the tenant, branch and deployment data the identity server issues as
/// claims.
/// </summary>
public interface ITelbezoPrincipal : IPrincipal
{
    /// <summary>
    /// Base address of the tenant's deployment, without a trailing slash.
    /// </summary>
    string Endpoint { get; }
    string Tenant { get; }
    Guid TenantId { get; }
    Guid BranchId { get; }
    string SessionId { get; }
    IEnumerable<string> Features { get; }
    /// <summary>
    /// Local time of the sign-in; DateTime.MinValue when unknown.
    /// </summary>
    DateTime LoginAt { get; }

    Uid GetSubjectId();

    bool TdIsInRole(string role);
}

public static class ITelbezoPrincipalExtensions
{
    /// <summary>
    /// The api2 address ends with a slash, so relative paths like "cmdqry/query" append to it.
    /// </summary>
    public static string GetApi2Address(this ITelbezoPrincipal principal) =>
        string.IsNullOrEmpty(principal?.Endpoint) ? string.Empty : principal.Endpoint.TrimEnd('/') + "/api2/";

    /// <summary>
    /// Combines the "perm" claims, each the name or number of a flag of T; unknown names are
    /// skipped.
    /// </summary>
    public static T GetPermission<T>(this ITelbezoPrincipal principal) where T : struct, Enum
    {
        long value = 0;
        if (principal is System.Security.Claims.ClaimsPrincipal cp)
        {
            foreach (var claim in cp.FindAll(TelbezoClaimsPrincipalWrapper.PermissionClaim))
            {
                if (Enum.TryParse<T>(claim.Value, true, out var p))
                {
                    value |= Convert.ToInt64(p);
                }
            }
        }

        return (T)Enum.ToObject(typeof(T), value);
    }
}
