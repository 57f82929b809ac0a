using Telbezo.Common.Interval;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes;

/// <summary>
/// The signing overview as a table: one column per time range (a day or a period of a day), the
/// columns grouped by day, and one row per task keyword under a row for each group of the grouping
/// strategy.
/// </summary>
public class SigningScheduleGrid(TimingContext timingContext)
{
    public enum RowType
    {
        Group,
        Task,
    }

    /// <summary>
    /// A column: its time range and the keyword shown for it (empty for a whole day).
    /// </summary>
    public record Column(DateRange DateRange, string Keyword);

    public record Entry(SigningSchedule SigningSchedule);

    /// <summary>
    /// A cell of a row, from column ColStart to ColEnd, with the schedules that fall in it.
    /// </summary>
    public record Cell(DateRange Range, int ColStart, int ColEnd, SigningSchedule[] Schedules);

    public class Row(RowType type, string key, IReadOnlyList<Entry> entries)
    {
        public RowType Type { get; } = type;

        public string Key { get; } = key;

        public IReadOnlyList<Entry> Entries { get; } = entries;

        /// <summary>
        /// One cell per column, except that a schedule reaching into following columns joins
        /// them into one cell, e.g. 07:00 to 10:00 over the columns morgens and vormittags.
        /// </summary>
        public IEnumerable<Cell> Split(IReadOnlyList<Column> columns)
        {
            var schedules = Entries.Select(x => x.SigningSchedule).ToArray();
            for (var i = 0; i < columns.Count;)
            {
                var end = i;
                foreach (var s in schedules.Where(x => Touches(x, columns[i].DateRange)))
                {
                    while (end + 1 < columns.Count && Touches(s, columns[end + 1].DateRange)) end++;
                }

                var range = new DateRange(columns[i].DateRange.From, columns[end].DateRange.To);
                yield return new Cell(range, i, end, schedules.Where(x => Touches(x, range)).ToArray());
                i = end + 1;
            }
        }

        /// <summary>
        /// A schedule without span touches the range its start lies in; one with a span every
        /// range it overlaps, its end excluded.
        /// </summary>
        private static bool Touches(SigningSchedule s, DateRange range) =>
            s.Span > TimeSpan.Zero
                ? s.Date <= range.To && s.Date.Add(s.Span) > range.From
                : range.IsWithin(s.Date);
    }

    public SigningScheduleGrid() : this(TimingContext.Default)
    {
    }

    public ISigningScheduleGroupingStrategy GroupingStrategy { get; set; } = new SigningScheduleGroupingStrategy(timingContext);

    public List<Column> Columns { get; } = [];

    public SortedDictionary<LocalDate, List<Column>> Days { get; } = [];

    public List<Row> Rows { get; } = [];

    /// <summary>
    /// One whole-day column per day of the scope.
    /// </summary>
    public void Initialize(ISigningDataScope scope) =>
        Initialize(scope, new DateRange(scope.From, scope.To).GetEnum().Select(DateRange.WholeDay).ToArray());

    public void Initialize(ISigningDataScope scope, DateRange[] ranges)
    {
        Columns.Clear();
        Days.Clear();
        Rows.Clear();
        foreach (var range in ranges.OrderBy(x => x.From))
        {
            var wholeDay = range.From == range.From.Date && range.To == range.From.DayEndDate();
            var column = new Column(range, wholeDay ? string.Empty : (timingContext ?? TimingContext.Default).Info.GetKeyword(range.From, range.To.Subtract(range.From)));
            Columns.Add(column);
            if (!Days.TryGetValue(range.From.Date, out var day)) Days.Add(range.From.Date, day = []);
            day.Add(column);
        }

        if (Columns.Count == 0) return;
        var all = new DateRange(Columns[0].DateRange.From, Columns.Max(x => x.DateRange.To));
        var schedules = (scope.Schedules ?? []).Where(x => x.Date != null && all.IsWithin(x.Date, x.Span, DateRange.IsWithinMode.Intersect));
        foreach (var group in GroupingStrategy.Group(schedules))
        {
            if (!string.IsNullOrEmpty(group.Key)) Rows.Add(new Row(RowType.Group, group.Key, []));
            foreach (var task in group.GroupBy(x => x.Keyword).OrderBy(x => x.Min(s => s.PlanedTask?.Definition?.Sort ?? 0)).ThenBy(x => x.Key))
                Rows.Add(new Row(RowType.Task, task.Key, task.Select(x => new Entry(x)).ToArray()));
        }
    }
}
