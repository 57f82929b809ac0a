using System.Text.RegularExpressions;

namespace Telbezo.Medi;

/// <summary>
/// Reads a login token of the form "{guid}^{oid}", e.g. "…-4a5b^1.2.40.0.34.99.4613", where the
/// part after '^' is a facility OID (digits separated by dots).
/// </summary>
public static partial class GuidWithOidParser
{
    [GeneratedRegex(@"^[0-2](\.\d+)+$")]
    private static partial Regex OidPattern();

    public static bool Parse(string? value, out Guid guid, out string oid)
    {
        guid = Guid.Empty;
        oid = string.Empty;
        var parts = value?.Split('^') ?? [];
        if (parts.Length != 2 || !OidPattern().IsMatch(parts[1]) || !Guid.TryParse(parts[0], out guid))
            return false;
        oid = parts[1];
        return true;
    }
}
