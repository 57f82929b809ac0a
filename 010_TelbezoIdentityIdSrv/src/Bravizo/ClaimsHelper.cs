using System.Globalization;
using System.Security.Claims;

namespace Telbezo.Identity.IdSrv.Bravizo;

/// <summary>
/// The subject of a bravizo (td45) user names the staff row and its database:
/// "{PflegerId}@{server}/{database}", e.g. "12@sql1/td_demo".
/// </summary>
public static class ClaimsHelper
{
    public static Claim GetSubjectClaim(int userId, string dataSource, string database) =>
        new("sub", $"{userId.ToString(CultureInfo.InvariantCulture)}@{dataSource}/{database}");

    public static bool TryParseSubject(string? sub, out int userId, out string database)
    {
        userId = 0;
        database = string.Empty;
        var at = sub?.IndexOf('@') ?? -1;
        var slash = sub?.LastIndexOf('/') ?? -1;
        if (sub is null || at <= 0 || slash < at || !int.TryParse(sub[..at], NumberStyles.None, CultureInfo.InvariantCulture, out userId))
            return false;
        database = sub[(slash + 1)..];
        return database.Length > 0;
    }
}
