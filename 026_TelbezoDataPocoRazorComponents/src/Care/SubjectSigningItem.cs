/*
 * Holds table data for signing: each row has a keyword and per-date entries, and each entry lists
 * the signing schedules for that date.
 */
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Poco.RazorComponents.Care
{
    /// <summary>
    /// Repräsentiert je Tabellenzeile
    /// </summary>
    public class SubjectSigningItem
    {
        public string Keyword { get; set; } = string.Empty;

        public SubjectSigningItem2[] Entries { get; set; } = [];
    }

    /// <summary>
    /// Repräsentiert je Liste
    /// </summary>
    public class SubjectSigningItem2
    {
        public DateTime Date { get; set; }

        public SigningSchedule[] Schedules { get; set; } = [];
    }
}
