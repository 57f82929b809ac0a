using System.IO;

namespace Telbezo.Data.LVCode;

/// <summary>
/// Maps task keywords to service codes, read once from a text resource the subclass opens: one
/// "keyword;code" per line, blank lines and lines starting with '#' skipped. Without the resource
/// no keyword has a code.
/// </summary>
public abstract class Keyword2LVMapperBase
{
    private IReadOnlyDictionary<string, string>? _entries;

    protected abstract Stream GetManifestResourceStream();

    public IReadOnlyDictionary<string, string> Entries => _entries ??= Load();

    /// <summary>
    /// The code of a keyword, or null when it has none.
    /// </summary>
    public string? Map(string? keyword) =>
        !string.IsNullOrEmpty(keyword) && Entries.TryGetValue(keyword, out var code) ? code : null;

    private Dictionary<string, string> Load()
    {
        var entries = new Dictionary<string, string>();
        using var stream = GetManifestResourceStream();
        if (stream == null)
            return entries;
        using var reader = new StreamReader(stream);
        while (reader.ReadLine() is { } line)
        {
            if (string.IsNullOrWhiteSpace(line) || line.StartsWith('#'))
                continue;
            var split = line.LastIndexOf(';');
            if (split > 0)
                entries[line[..split].Trim()] = line[(split + 1)..].Trim();
        }
        return entries;
    }
}
