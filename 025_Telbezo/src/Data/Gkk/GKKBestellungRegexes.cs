/*
 * Provides a compile-time generated regex that splits a semicolon-separated article line into
 * named fields.
 */
using System.Text.RegularExpressions;

namespace Telbezo.Data.Gkk
{
    public partial class GKKBestellungRegexes
    {
        /// <summary>
        /// All six fields must appear, Detail may be empty, and Artikelnr accepts only digits.
        /// </summary>
        [GeneratedRegex(@"^(?<Gruppe>.*?);(?<Artikelnr>\d+);(?<Name>.*?);((?<Detail>.*?))?;(?<Inhalt>.*?);(?<Einheit>.*?)$")]
        public static partial Regex ArticelLinePattern();
    }
}
