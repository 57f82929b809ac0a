using System.Security.Claims;

namespace Telbezo.Medi;

/// <summary>
/// Reads the claims that Td45TokenHandler puts into the session cookie.
/// </summary>
public static class ClaimsHelper
{
    /// <summary>The pfleger_id claim; 0 when it is missing or not numeric.</summary>
    public static int GetUserId(ClaimsPrincipal? principal) =>
        int.TryParse(principal?.FindFirst(TdClaimTypes.PflegerId)?.Value, out var id) ? id : 0;

    /// <summary>The pvalue (project value) claim; 0 when it is missing or not numeric.</summary>
    public static long GetPValue(ClaimsPrincipal? principal) =>
        long.TryParse(principal?.FindFirst(TdClaimTypes.PValue)?.Value, out var value) ? value : 0;

    /// <summary>Given and family name of the signed-in carer, or the identity name without them.</summary>
    public static string GetUserName(this ClaimsPrincipal principal)
    {
        var name = $"{principal.FindFirst(TdClaimTypes.GivenName)?.Value} {principal.FindFirst(TdClaimTypes.FamilyName)?.Value}".Trim();
        return name.Length > 0 ? name : principal.Identity?.Name ?? string.Empty;
    }
}
