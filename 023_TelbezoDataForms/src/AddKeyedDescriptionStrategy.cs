namespace Telbezo.Data.Forms;

/// <summary>
/// Adds a picked phrase to a keyed description: an empty description becomes the phrase, a
/// description that already holds it stays, otherwise the phrase is appended after ", ".
/// </summary>
public static class AddKeyedDescriptionStrategy
{
    public static string Add(IEnumerable<string> descriptions, string? current, string phrase)
    {
        if (string.IsNullOrEmpty(current))
            return phrase;
        return current.Contains(phrase, StringComparison.Ordinal) ? current : $"{current}, {phrase}";
    }
}
