using System.Text.RegularExpressions;

namespace Telbezo.Data.Forms.TextDiff;

/// <summary>
/// Splits a text into the units a diff counts in: words, runs of whitespace, entities such as
/// &amp;amp; and single other characters. Joining the parts without separator gives the text again.
/// </summary>
public static partial class WordSplitter
{
    public static string[] SplitWords(string text) =>
        string.IsNullOrEmpty(text) ? [] : [.. Units().Matches(text).Select(m => m.Value)];

    [GeneratedRegex(@"&\w+;|\w+|\s+|.", RegexOptions.Singleline)]
    private static partial Regex Units();
}
