/*
 * Builds and splits origin names of the form provider@tenant. GetName joins the parts, IsProvider
 * and GetTenants match by prefix, and GetTenant and GetProvider split with a regex.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbezo.Data.Poco.CQRS;

public static class OriginHelper
{
    /// <summary>
    /// Both groups are greedy, so the split falls at the last '@': "a@b@c" gives provider "a@b" and
    /// tenant "c". GetTenants for provider "a" returns "b@c" instead.
    /// </summary>
    private static Regex pattern = new Regex("(?<provider>.*)@(?<tenant>.*)");

    public static string GetName(string provider, string tenant)
    {
        return $"{provider}@{tenant}";
    }

    public static bool IsProvider(string candidate, string provider)
    {
        return candidate.StartsWith($"{provider}@");
    }

    public static IEnumerable<string> GetTenants(IEnumerable<string> origins, string provider)
    {
        return origins.Where(x => IsProvider(x, provider)).Select(x => x.Substring(provider.Length + 1));
    }

    public static string GetTenant(string name)
    {
        var match = pattern.Match(name);
        if (match.Success)
        {
            return match.Groups["tenant"].Value;
        }
        // A name without '@' yields an empty string.
        return string.Empty;
    }

    public static string GetProvider(string name)
    {
        var match = pattern.Match(name);
        if (match.Success)
        {
            return match.Groups["provider"].Value;
        }
        return string.Empty;
    }

}
