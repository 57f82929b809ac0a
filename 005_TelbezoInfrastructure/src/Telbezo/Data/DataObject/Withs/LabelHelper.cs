namespace Telbezo.Data.DataObject.Withs;

/// <summary>
/// The text forms of labels and badges. A label list is "Category=Value" entries joined by
/// Seperatorstring, e.g. "Label=Sturz;Gruppe=Nord"; a badge is "colour;text", e.g. "#FF0000;Sturz".
/// </summary>
public static class LabelHelper
{
    public const string Seperatorstring = ";";
    public const string Assign = "=";

    public static string GetLabelList(IEnumerable<(string Category, string Value)> labels) =>
        string.Join(Seperatorstring, labels.Select(x => x.Category + Assign + x.Value));

    /// <summary>
    /// The (category, value) pairs of a label list; an entry without Assign has an empty category.
    /// </summary>
    public static IEnumerable<(string Category, string Value)> GetTuples(string? labels) =>
        (labels ?? string.Empty).Split(Seperatorstring, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                                .Select(x => x.IndexOf(Assign, StringComparison.Ordinal) is var i and >= 0
                                            ? (x[..i], x[(i + Assign.Length)..])
                                            : (string.Empty, x));

    public static IEnumerable<string> GetLabelValuesOfCategory(string? labels, string category) =>
        GetTuples(labels).Where(x => x.Category == category).Select(x => x.Value);

    /// <summary>
    /// Colour and text of a badge; a badge without Seperatorstring is text only.
    /// </summary>
    public static (string Color, string Text) GetBadgeValues(string? badge)
    {
        var parts = (badge ?? string.Empty).Split(Seperatorstring, 2);
        return parts.Length == 2 ? (parts[0], parts[1]) : (string.Empty, parts[0]);
    }

    public static string SetBadgeColor(string? badge, string color) => color + Seperatorstring + GetBadgeValues(badge).Text;

    public static string SetBadgeText(string? badge, string text) => GetBadgeValues(badge).Color + Seperatorstring + text;
}
