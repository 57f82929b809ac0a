namespace Telbezo.Common.Splitting;

/// <summary>
/// Splits a list into parts (columns or pages) of about the same height, estimated in text lines
/// for a width in millimetres and a font size in points. The order of the items is kept.
/// </summary>
public class SplittingStrategy<T>(Func<T, double, int, double> estimatedLines)
{
    public const double DefaultWidth = 90;
    public const int DefaultFontSize = 10;

    /// <summary>
    /// The lines a text needs: each of its lines wraps after width / (0.18 mm × font size)
    /// characters, e.g. 100 characters at 90 mm and 10 pt take 2 lines. An empty text takes none.
    /// </summary>
    public static double EstimatedLines(string text, double width, int fontsize)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        var charsPerLine = Math.Max(1, Math.Floor(width / (0.18 * Math.Max(1, fontsize))));
        return text.Split('\n').Sum(x => Math.Max(1, Math.Ceiling(x.TrimEnd('\r').Length / charsPerLine)));
    }

    /// <summary>
    /// At most <paramref name="parts"/> parts; a part is closed once it holds its share of the
    /// estimated lines.
    /// </summary>
    public List<List<T>> Split(IEnumerable<T> items, int parts, double width = DefaultWidth, int fontsize = DefaultFontSize)
    {
        var list = items.Select(x => (Item: x, Lines: Math.Max(1, estimatedLines(x, width, fontsize)))).ToList();
        var share = list.Sum(x => x.Lines) / Math.Max(1, parts);
        var result = new List<List<T>> { new() };
        var lines = 0.0;
        foreach (var (item, itemLines) in list)
        {
            if (lines >= share && result.Count < parts)
            {
                result.Add([]);
                lines = 0;
            }

            result[^1].Add(item);
            lines += itemLines;
        }

        return result;
    }
}
