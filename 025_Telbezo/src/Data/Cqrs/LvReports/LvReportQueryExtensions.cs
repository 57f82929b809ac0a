/*
 * Extends the partial report query with a constructor that sets its date range, owner and optional
 * ignore list, plus a Title for display.
 */
using Telbezo.Data;

namespace Telbezo.Data.Cqrs.LvReports;

public sealed partial class LvReportQuery : IQueryMany<LvReportEntry>
{
    public LvReportQuery(LocalDate from, LocalDate to, Uid ownerId, string[]? ignoreLvs = null) : this()
    {
        From = new LocalDate(from);
        To = new LocalDate(to);
        OwnerId = ownerId;
        // A null list leaves IgnoreLvs as the parameterless constructor left it.
        if (ignoreLvs != null)
        {
            IgnoreLvs.AddRange(ignoreLvs);
        }
    }

    public string Title
    {
        get
        {
            var items = new List<string>
            {
                "Auswertung",
                $"{From.ToDateTimeEx2():dd.MM.yyyy}-{To.ToDateTimeEx2():dd.MM.yyyy}"
            };

            if (!string.IsNullOrEmpty(Keyword))
            {
                items.Add($"'{Keyword}'");
            }

            // The parts are joined with spaces, so a null or empty Keyword yields just the label
            // and the dd.MM.yyyy range.
            return string.Join(" ", items);
        }
    }
}
