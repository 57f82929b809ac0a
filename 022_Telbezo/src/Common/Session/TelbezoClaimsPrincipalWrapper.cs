/*
 * Wraps an existing ClaimsPrincipal and turns its string claims into typed values. Each getter
 * reads the first claim of its type and falls back to an empty string, Guid.Empty or
 * DateTime.MinValue when that claim is missing or does not parse, so callers never see null.
 */
using System.Security.Claims;
using Telbezo.Data;

namespace Telbezo.Common.Session;

/// <summary>
/// Reads the Telbezo claims of a signed-in user. The endpoint claim wins; the base address of the
/// current request is used when the token carries none.
/// </summary>
public class TelbezoClaimsPrincipalWrapper : ClaimsPrincipal, ITelbezoPrincipal
{
    public const string SubjectIdClaim = "subjectid";
    public const string BranchIdClaim = "branchid";
    public const string TenantClaim = "ltenant";
    public const string TenantIdClaim = "tenantid";
    public const string EndpointClaim = "endpoint";
    public const string FeatureClaim = "feature";
    public const string RoleClaim = "role";
    public const string PermissionClaim = "perm";
    public const string SessionIdClaim = "sid";
    public const string AuthTimeClaim = "auth_time";

    private readonly string _baseUrl;

    public TelbezoClaimsPrincipalWrapper(ClaimsPrincipal principal, string baseUrl)
        : base(principal)
    {
        // A null base URL becomes empty, so Endpoint yields an empty string rather than failing
        // when neither the claim nor a URL is present.
        _baseUrl = baseUrl ?? string.Empty;
    }

    private string Get(string type) => FindFirst(type)?.Value ?? string.Empty;

    private Guid GetGuid(string type) => Guid.TryParse(Get(type), out var g) ? g : Guid.Empty;

    public string Endpoint => (Get(EndpointClaim) is { Length: > 0 } e ? e : _baseUrl).TrimEnd('/');

    /// <summary>
    /// A token without a non-empty "ltenant" claim is read from a plain "tenant" claim instead.
    /// </summary>
    public string Tenant => Get(TenantClaim) is { Length: > 0 } t ? t : Get("tenant");

    public Guid TenantId => GetGuid(TenantIdClaim);

    public Guid BranchId => GetGuid(BranchIdClaim);

    public string SessionId => Get(SessionIdClaim);

    public IEnumerable<string> Features => FindAll(FeatureClaim).Select(x => x.Value).ToArray();

    /// <summary>
    /// auth_time holds seconds since the Unix epoch and is turned into local time.
    /// </summary>
    public DateTime LoginAt => long.TryParse(Get(AuthTimeClaim), out var s)
        ? DateTimeOffset.FromUnixTimeSeconds(s).LocalDateTime
        : DateTime.MinValue;

    /// <summary>
    /// A missing or malformed subject id reaches ToUidEx as Guid.Empty.
    /// </summary>
    public Uid GetSubjectId() => GetGuid(SubjectIdClaim).ToUidEx();

    /// <summary>
    /// Any one of several role claims may match, and case is ignored.
    /// </summary>
    public bool TdIsInRole(string role) => FindAll(RoleClaim).Any(x => string.Equals(x.Value, role, StringComparison.OrdinalIgnoreCase));
}
