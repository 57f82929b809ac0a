namespace Telbezo.Common;

/// <summary>
/// Reads sections and tables out of markdown text.
/// </summary>
public static partial class MarkdownScanner
{
    private static readonly System.Text.RegularExpressions.Regex TitlePattern = new(@"^( ){0,3}# +(?<title>.*?)( )*$", System.Text.RegularExpressions.RegexOptions.Multiline);

    /// <summary>
    /// The text of the first "# " line; empty when there is none.
    /// </summary>
    public static string GetTitle(string text) => GetTitle(text, out _);

    /// <summary>
    /// As GetTitle; split is where the text after the title line starts, null without a title.
    /// </summary>
    public static string GetTitle(string text, out int? split)
    {
        split = null;
        var m = string.IsNullOrEmpty(text) ? System.Text.RegularExpressions.Match.Empty : TitlePattern.Match(text);
        if (!m.Success) return string.Empty;
        split = m.Index + m.Length;
        return m.Groups["title"].Value.TrimEnd('\r', ' ');
    }

    /// <summary>
    /// The lines under the header line equal to title (e.g. "## LVLP") up to the next header of the
    /// same or a higher level; null when there is no such header.
    /// </summary>
    public static string? GetSection(string content, string title, bool withTitle = true)
    {
        if (string.IsNullOrEmpty(content) || string.IsNullOrEmpty(title))
            return null;
        var lines = content.Replace("\r\n", "\n").Split('\n');
        var level = title.TakeWhile(c => c == '#').Count();
        var start = Array.FindIndex(lines, l => l.TrimEnd() == title.TrimEnd());
        if (start < 0)
            return null;
        var end = start + 1;
        while (end < lines.Length && !IsHeaderOfLevel(lines[end], level))
            end++;
        var from = withTitle ? start : start + 1;
        return string.Join(Environment.NewLine, lines[from..end]);
    }

    /// <summary>
    /// The rows of the first table in the section, read by the header row's column names; null when
    /// the section holds no table. A column of columnTypes[i] is converted to that type; without
    /// types an empty cell is null, a Guid is a Guid, a whole number without a leading zero a short,
    /// and anything else stays text.
    /// </summary>
    public static MarkdownTableRow[]? GetDataFromMarkdownTable(string? section, Type[]? columnTypes = null)
    {
        if (string.IsNullOrEmpty(section))
            return null;
        var tableLines = section.Replace("\r\n", "\n").Split('\n')
            .Select(l => l.Trim())
            .SkipWhile(l => !l.StartsWith('|'))
            .TakeWhile(l => l.StartsWith('|'))
            .ToArray();
        if (tableLines.Length < 2)
            return null;
        var names = SplitRow(tableLines[0]);
        return tableLines.Skip(2)
            .Select(l => SplitRow(l))
            .Select(cells => new MarkdownTableRow(names
                .Select((n, i) => (n, v: Convert(i < cells.Length ? cells[i] : string.Empty, columnTypes is not null && i < columnTypes.Length ? columnTypes[i] : null)))
                .ToDictionary(x => x.n, x => x.v)))
            .ToArray();
    }

    private static bool IsHeaderOfLevel(string line, int level)
    {
        var hashes = line.TakeWhile(c => c == '#').Count();
        return hashes > 0 && hashes <= level && line.Length > hashes && line[hashes] == ' ';
    }

    private static string[] SplitRow(string line) =>
        line.Trim().Trim('|').Split('|').Select(c => c.Trim()).ToArray();

    private static object? Convert(string cell, Type? type)
    {
        if (type is not null)
            return string.IsNullOrEmpty(cell) && type != typeof(string) ? null : System.Convert.ChangeType(cell, type, System.Globalization.CultureInfo.InvariantCulture);
        if (string.IsNullOrEmpty(cell))
            return null;
        if (Guid.TryParse(cell, out var guid))
            return guid;
        if ((cell == "0" || !cell.StartsWith('0')) && short.TryParse(cell, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out var number))
            return number;
        return cell;
    }
}

/// <summary>
/// One row of a markdown table: its cells by column name.
/// </summary>
public sealed class MarkdownTableRow
{
    private readonly IReadOnlyDictionary<string, object?> _cells;

    public MarkdownTableRow(IReadOnlyDictionary<string, object?> cells)
    {
        _cells = cells;
    }

    public bool HasProperty(string name) => _cells.ContainsKey(name);

    public object? GetProperty(string name) => _cells.TryGetValue(name, out var value) ? value : null;
}
