/*
 * Writes and reads the German note lines that record a postponement, with dates in dd.MM.yyyy
 * form. A postponed plan task's note starts with "verschoben vom <date>", read back by
 * GetDateFromNote. A token signed as Postpone gets a line "- auf <date>" before its own note, read
 * back by GetTaskTokensPostponedToDate.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Telbezo.Data.Care.Signing;

public static class PostponedToHelper
{
    /// <summary>
    /// Multiline lets the "auf" line match at the start of any line, and the "- " prefix is
    /// optional.
    /// </summary>
    static readonly Regex matchPostponedTo = new Regex(@"^(- )?auf (?<date>\d{2}\.\d{2}\.\d{4})", RegexOptions.Multiline);
    /// <summary>
    /// Without Multiline this matches only at the very start of the note, after optional '#'
    /// characters and whitespace.
    /// </summary>
    static readonly Regex matchPostponedFrom = new Regex(@"^#*\s*verschoben vom (?<date>\d{2}\.\d{2}\.\d{4})");

    public static LocalDate GetTaskTokensPostponedToDate (TToken token)
    {
        // LocalDate.MinValue means no postponement was found, whereas GetDateFromNote returns null
        // for that case.
        var date = LocalDate.MinValue;

        if (token != null
            && token.SignCode == SignCode.Postpone
            && !string.IsNullOrEmpty(token.Note))
        {
            var match = matchPostponedTo.Match(token.Note);

            if (match.Success)
            {
                // ParseExact throws when the digits form no real date, such as day 31 in February.
                date = new LocalDate(DateTime.ParseExact(match.Groups["date"].Value, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        return date;
    }
    
    public static LocalDate? GetDateFromNote(string? note)
    {
        LocalDate? date = null;

        if (!string.IsNullOrEmpty(note))
        {
            var match = matchPostponedFrom.Match(note);

            if (match.Success)
            {
                date = new LocalDate(DateTime.ParseExact(match.Groups["date"].Value, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        return date;
    }

    public static string GetPlanTasksNoteForPostponedToDate(LocalDate postponedFrom)
    {
        return $"verschoben vom {postponedFrom.ToDateTime():dd.MM.yyyy}";
    }

    public static string GetTaskTokensNoteForPostponedToDate(LocalDate postponedTo, string note)
    {
        var sb = new StringBuilder();
        // Note "krank" gives "- auf dd.MM.yyyy", a newline, then "krank". An empty note gives only
        // the first line.
        sb.AppendLine($"- auf {postponedTo.ToDateTime():dd.MM.yyyy}");
        if (!string.IsNullOrEmpty(note))
            sb.AppendLine(note);
        return sb.ToString().TrimEnd();
    }
}
