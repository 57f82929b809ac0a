/*
 * Subdomains.TryGetSubdomain must find a subdomain by its key, ignoring case, blanks and
 * underscores, or by its value, and must fail for unknown names.
 */
using Telbezo.Start;

namespace Telbezo.Tests;

public class SubdomainsTests
{
    [Fact]
    public void TryGetSubdomain_matches_keys_ignoring_case_blanks_and_underscores_then_values()
    {
        var subdomains = new Subdomains(new Dictionary<string, string> { ["Pflege_Nord"] = "nord" });

        Assert.True(subdomains.TryGetSubdomain("pflege nord", out var byKey));
        Assert.Equal("nord", byKey);
        Assert.True(subdomains.TryGetSubdomain("NORD", out var byValue));
        Assert.Equal("nord", byValue);
        // A name that matches neither a key nor a value returns false.
        Assert.False(subdomains.TryGetSubdomain("sued", out _));
    }
}
