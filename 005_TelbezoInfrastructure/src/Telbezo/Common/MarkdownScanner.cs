using System.Globalization;
using System.Text.RegularExpressions;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Common;

/// <summary>
/// Reads the parts of the markdown texts the care plans and standards are written in: the title
/// ("# "), sections under "##"/"###" headings, bullet lists and pipe tables.
/// </summary>
public static class MarkdownScanner
{
    static readonly Regex Heading = new(@"^(?<level>#{1,6})[ \t]+\S[^\r\n]*", RegexOptions.Multiline);

    /// <summary>
    /// The text of the first "# " line, or null when there is none.
    /// </summary>
    public static string? GetTitle(string? markdown) => GetTitle(markdown, out _);

    /// <summary>
    /// As GetTitle; split is the offset just after the title line (null without a title).
    /// </summary>
    public static string? GetTitle(string? markdown, out int? split)
    {
        split = null;
        if (string.IsNullOrEmpty(markdown))
        {
            return null;
        }

        var m = Regex.Match(markdown, @"^#[ \t]+(?<title>.*?)[ \t]*\r?$\n?", RegexOptions.Multiline);
        if (!m.Success)
        {
            return null;
        }

        split = m.Index + m.Length;
        return m.Groups["title"].Value;
    }

    /// <summary>
    /// The "##" sections in order: the heading without "## " and the text below it.
    /// </summary>
    public static IEnumerable<(string Title, string Text)> GetSections(string? markdown)
    {
        foreach (Match m in Heading.Matches(markdown ?? string.Empty))
        {
            if (m.Groups["level"].Length == 2)
            {
                yield return (m.Value.Substring(2).Trim(), Cut(markdown!, m, false));
            }
        }
    }

    /// <summary>
    /// Every section whose heading line is header (e.g. "## Klassifizierung"), each up to the next
    /// heading of the same or a higher level.
    /// </summary>
    public static IEnumerable<string> GetSections(string? markdown, string header, bool includeHeader)
    {
        foreach (Match m in Heading.Matches(markdown ?? string.Empty))
        {
            if (m.Value.Trim() == header.Trim())
            {
                yield return Cut(markdown!, m, includeHeader);
            }
        }
    }

    /// <summary>
    /// The first section under header, or null when the heading is missing.
    /// </summary>
    public static string? GetSection(string? markdown, string header, bool includeHeader = false) =>
        GetSections(markdown, header, includeHeader).FirstOrDefault();

    /// <summary>
    /// The bullet items (bullet is a regex such as "-" or @"\*") of the section under header.
    /// </summary>
    public static IEnumerable<string> GetList(string? markdown, string header, string bullet) =>
        GetList(GetSection(markdown, header), bullet);

    /// <summary>
    /// The bullet items of the whole text, without the bullet.
    /// </summary>
    public static IEnumerable<string> GetList(string? markdown, string bullet)
    {
        if (string.IsNullOrEmpty(markdown))
        {
            return [];
        }

        return Regex.Matches(markdown, $@"^[ \t]*(?:{bullet})[ \t]+(?<item>.*?)[ \t]*\r?$", RegexOptions.Multiline)
                    .Select(x => x.Groups["item"].Value)
                    .Where(x => x.Length > 0)
                    .ToArray();
    }

    /// <summary>
    /// The items listed under the label headings ("### ...Label...") of a section, joined as a
    /// label list; empty when there are none.
    /// </summary>
    public static string GetLabelList(string? section)
    {
        var labels = Heading.Matches(section ?? string.Empty)
                            .Where(x => x.Groups["level"].Length >= 3 && x.Value.Contains("Label", StringComparison.OrdinalIgnoreCase))
                            .SelectMany(x => GetList(Cut(section!, x, false), @"-|\*"));
        return string.Join(LabelHelper.Seperatorstring, labels);
    }

    /// <summary>
    /// The heading lines that enclose the position (default: the end of the text), innermost
    /// first, e.g. "## Ziele", "# Sturz".
    /// </summary>
    public static IEnumerable<string> GetHeadersForPosition(string? markdown, int? position = null)
    {
        if (string.IsNullOrEmpty(markdown))
        {
            return [];
        }

        var pos = Math.Min(position ?? markdown.Length, markdown.Length);
        var result = new List<string>();
        var level = int.MaxValue;
        foreach (var m in Heading.Matches(markdown).Where(x => x.Index < pos).Reverse())
        {
            if (m.Groups["level"].Length < level)
            {
                level = m.Groups["level"].Length;
                result.Add(m.Value.Trim());
            }
        }

        return result;
    }

    /// <summary>
    /// The rows of the first pipe table of the section, its first row naming the columns. Columns
    /// are typed by columnTypes or else by their values (Guid, short, otherwise string); an empty
    /// cell gives null. Null when there is no table.
    /// </summary>
    public static IEnumerable<MarkdownTableRow>? GetDataFromMarkdownTable(string? section, Type[]? columnTypes = null)
    {
        var lines = (section ?? string.Empty).Split('\n').Select(x => x.Trim())
                                              .SkipWhile(x => !x.StartsWith('|')).TakeWhile(x => x.StartsWith('|'))
                                              .Select(x => x.Trim('|').Split('|').Select(c => c.Trim()).ToArray())
                                              .ToList();
        if (lines.Count == 0)
        {
            return null;
        }

        var names = lines[0];
        var rows = lines.Skip(1).Where(x => !x.All(c => Regex.IsMatch(c, @"^:?-+:?$"))).ToList();
        var types = names.Select((_, i) => columnTypes != null && i < columnTypes.Length
                             ? columnTypes[i]
                             : ColumnType(rows.Select(r => i < r.Length ? r[i] : string.Empty)))
                         .ToArray();

        return rows.Select(r => new MarkdownTableRow(names.Select((n, i) => (n, Convert(i < r.Length ? r[i] : string.Empty, types[i])))))
                   .ToList();
    }

    /// <summary>
    /// Line breaks made uniform, the text trimmed and runs of empty lines cut to one; null stays
    /// null.
    /// </summary>
    public static string? Tidy(string? markdown)
    {
        if (markdown == null)
        {
            return null;
        }

        var text = Regex.Replace(markdown, @"\r\n|\r|\n", Environment.NewLine);
        text = Regex.Replace(text, $@"({Environment.NewLine}[ \t]*){{3,}}", Environment.NewLine + Environment.NewLine);
        return text.Trim();
    }

    static string Cut(string markdown, Match heading, bool includeHeader)
    {
        var level = heading.Groups["level"].Length;
        var next = Heading.Matches(markdown).FirstOrDefault(x => x.Index > heading.Index && x.Groups["level"].Length <= level);
        var start = includeHeader ? heading.Index : heading.Index + heading.Length;
        var end = next?.Index ?? markdown.Length;
        return markdown.Substring(start, end - start).TrimStart('\r', '\n').TrimEnd();
    }

    static Type ColumnType(IEnumerable<string> values)
    {
        var given = values.Where(x => x.Length > 0).ToArray();
        if (given.Length > 0 && given.All(x => Guid.TryParse(x, out _)))
        {
            return typeof(Guid);
        }

        if (given.Length > 0 && given.All(x => short.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)))
        {
            return typeof(short);
        }

        return typeof(string);
    }

    static object? Convert(string value, Type type) =>
        value.Length == 0 ? null
        : type == typeof(Guid) ? Guid.Parse(value)
        : type == typeof(short) ? short.Parse(value, CultureInfo.InvariantCulture)
        : type == typeof(string) ? value
        : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
}

/// <summary>
/// One row of a markdown table, its cells by column name.
/// </summary>
public class MarkdownTableRow(IEnumerable<(string Name, object? Value)> cells)
{
    readonly Dictionary<string, object?> _cells = cells.GroupBy(x => x.Name).ToDictionary(x => x.Key, x => x.First().Value);

    public bool HasProperty(string name) => _cells.ContainsKey(name);

    /// <summary>
    /// Null for an empty cell or a column the table does not have.
    /// </summary>
    public object? GetProperty(string name) => _cells.TryGetValue(name, out var v) ? v : null;
}
