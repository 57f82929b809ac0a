namespace Telbezo.Common;

public static class StringExtensions
{
    /// <summary>
    /// An address put together from parts: doubled slashes after the scheme become single ones,
    /// e.g. "https://host//VERSION" gives "https://host/VERSION".
    /// </summary>
    public static string EnsureUri(this string address)
    {
        if (string.IsNullOrEmpty(address))
            return address;
        var scheme = address.IndexOf("://", StringComparison.Ordinal);
        var start = scheme < 0 ? 0 : scheme + 3;
        var rest = address[start..];
        while (rest.Contains("//"))
            rest = rest.Replace("//", "/");
        return address[..start] + rest;
    }
}
