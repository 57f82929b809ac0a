using System.Text.RegularExpressions;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Common;

/// <summary>
/// The sections, lists and heading paths of markdown texts (care plans, standards); title,
/// single sections and tables are in the other half.
/// </summary>
public static partial class MarkdownScanner
{
    static readonly Regex Heading = new(@"^(?<level>#{1,6})[ \t]+\S[^\r\n]*", RegexOptions.Multiline);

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
    /// The bullet items (bullet is a regex such as "-" or @"\*") of the section under header.
    /// </summary>
    public static IEnumerable<string> GetList(string? markdown, string header, string bullet) =>
        GetList(GetSection(markdown, header, false), bullet);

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

}

