/*
 * Groups history sources into display entries, one for each clipped time bucket and author. Each
 * entry gets a date range, a formatted text listing the distinct infos, and its sorted source
 * entries.
 */
using Telbezo.Data;

namespace Telbezo.Infrastructure.History;

public class SubjectTextHistoryChangeInfo
{
    private SubjectTextHistoryChangeInfo(DateRange range, string info, IEnumerable<Source>? entries)
    {
        Range = range;
        Info = info;
        // Entries are sorted by ascending date. Distinct compares Source instances by reference,
        // because Source does not override Equals. A null sequence gives an empty array.
        Entries = entries?
            .OrderBy(x => x.Date)
            .Distinct()
            .ToArray() ?? [];
    }

    public DateRange Range { get; private set; }

    public string Info { get; private set; }

    public Source[] Entries { get; private set; }

    public static IEnumerable<SubjectTextHistoryChangeInfo> CreateList(IEnumerable<Source> sources
        , long groupTicks = TimeSpan.TicksPerDay * 10)
    {
        string fmt;
        // Buckets of ten days or more show only the date; shorter buckets, such as the ten minutes
        // used by the base provider, also show the time.
        if (groupTicks >= TimeSpan.TicksPerDay * 10)
            fmt = "{0:dd.MM.yyyy}: {1}";
        else
            fmt = "{0:dd.MM.yyyy HH:mm} {1}";
        var list = sources.OrderByDescending(x => x.Date)
            .GroupBy(x => new { Date = x.Date.Clip(groupTicks), x.EntryById })
            .Select(x => new SubjectTextHistoryChangeInfo(
                new DateRange(x.Key.Date, x.Key.Date.Add(TimeSpan.FromTicks(groupTicks)).Dec()),
                string.Format(fmt, x.Key.Date.ToDateTime(), string.Join(", ", x.Select(y => y.Info).Distinct())), x))
            .ToList();
        if (list.Any())
        {
            var count = list.Count;
            // The list runs from newest to oldest. Each range is moved to start just after the end
            // of the next older group, which closes the gaps between groups. Groups in the same
            // bucket but with different authors keep their range, because the incremented end lies
            // beyond their own end.
            for (var i = 0; i < count - 1; i++)
            {
                var toDate = list[i + 1].Range.To.Inc();
                if (toDate.ToDateTime() <= list[i].Range.To.ToDateTime())
                    list[i].Range = new DateRange(toDate, list[i].Range.To);
            }
        }

        return list;
    }

    public class Source
    {
        public Source(LocalDate date, string info, Uid entryBy, Uid subjectId, Uid subjectTextId)
        {
            Date = date;
            Info = info;
            EntryById = entryBy;
            SubjectId = subjectId;
            SubjectTextId = subjectTextId;
        }

        public LocalDate Date { get; }
        public string Info { get; }
        public Uid EntryById { get; }
        public Uid SubjectId { get; }
        public Uid SubjectTextId { get; }
    }
}
