using System.Text.RegularExpressions;

namespace Telbezo.Common
{
    /// <summary>
    /// Reads the parts of a markdown text (the "# " title line).
    /// </summary>
    public static class MarkdownScanner
    {
        private static readonly Regex TitlePattern = new(@"^( ){0,3}# +(?<title>.*?)( )*$", RegexOptions.Multiline);

        /// <summary>
        /// The text of the first "# " line; empty when there is none.
        /// </summary>
        public static string GetTitle(string text) => GetTitle(text, out _);

        /// <summary>
        /// As GetTitle; <paramref name="split"/> is where the text after the title line starts,
        /// null without a title.
        /// </summary>
        public static string GetTitle(string text, out int? split)
        {
            split = null;
            var m = string.IsNullOrEmpty(text) ? Match.Empty : TitlePattern.Match(text);
            if (!m.Success) return string.Empty;
            split = m.Index + m.Length;
            return m.Groups["title"].Value.TrimEnd('\r', ' ');
        }
    }
}
