namespace Telbezo.Data;

/// <summary>
/// The hand-written half of the DateRange message: a period with inclusive ends at minute
/// precision, where a missing From or To is open (MinDate, MaxDate).
/// </summary>
public sealed partial class DateRange
{
    /// <summary>
    /// How a period (the argument) is tested against this range.
    /// </summary>
    public enum IsWithinMode
    {
        /// <summary>The two share at least one minute, ends included.</summary>
        Intersect,
        /// <summary>Same as Intersect.</summary>
        PartWithin,
        /// <summary>Same as Intersect; used for absences, whose open ends count in full.</summary>
        FromToFully,
        /// <summary>The two overlap by more than a touching end.</summary>
        Overlapping,
        /// <summary>The argument may end on this range's start, but not start on its end.</summary>
        EndInclusive,
        /// <summary>This range lies within the argument.</summary>
        Enclosed,
        /// <summary>The argument lies within this range.</summary>
        Enclosing,
        /// <summary>The argument starts within this range, compared to the minute.</summary>
        DDHHMM,
    }

    public DateRange(LocalDate from, LocalDate to) : this()
    {
        From = from;
        To = to;
    }

    /// <summary>
    /// From the given start on, open to the end.
    /// </summary>
    public DateRange(LocalDate from) : this(from, (LocalDate)null)
    {
    }

    public DateRange(LocalDate from, TimeSpan span) : this(from, from?.Add(span))
    {
    }

    public DateRange(DateTime from, TimeSpan span) : this(new LocalDate(from), span)
    {
    }

    public DateRange(DateTime from, DateTime to) : this(new LocalDate(from), new LocalDate(to))
    {
    }

    /// <summary>
    /// The start; the name callers use besides From.
    /// </summary>
    public LocalDate Date
    {
        get => From;
        set => From = value;
    }

    public static DateRange WholeDay(LocalDate date) => new(date.Date, date.DayEndDate());

    /// <summary>
    /// The length from From to To (open ends count as MinDate and MaxDate).
    /// </summary>
    public TimeSpan Span => End.Subtract(Start);

    private LocalDate Start => From ?? LocalDate.MinDate;

    private LocalDate End => To ?? LocalDate.MaxDate;

    /// <summary>
    /// False for a null date.
    /// </summary>
    public bool IsWithin(LocalDate date) => date != null && date >= Start && date <= End;

    public bool IsWithin(DateTime date) => IsWithin(new LocalDate(date));

    public bool IsWithin(DateRange other, IsWithinMode mode) => IsWithin(other.From, other.To, mode);

    public bool IsWithin(LocalDate from, TimeSpan span, IsWithinMode mode) => IsWithin(from, from?.Add(span), mode);

    public bool IsWithin(LocalDate from, LocalDate to, IsWithinMode mode)
    {
        var f = from ?? LocalDate.MinDate;
        var t = to ?? LocalDate.MaxDate;
        return mode switch
        {
            IsWithinMode.Overlapping => f < End && t > Start,
            IsWithinMode.EndInclusive => f < End && t >= Start,
            IsWithinMode.Enclosed => f <= Start && End <= t,
            IsWithinMode.Enclosing => Start <= f && t <= End,
            IsWithinMode.DDHHMM => f >= Start && f <= End,
            _ => f <= End && t >= Start,
        };
    }

    /// <summary>
    /// The start of every day from From's day to To, e.g. 1st 10:00 to 3rd 08:00 gives the 1st,
    /// 2nd and 3rd.
    /// </summary>
    public IEnumerable<LocalDate> GetEnum()
    {
        for (var d = Start.Date; d <= End; d = d.AddDays(1))
            yield return d;
    }

    /// <summary>
    /// One range per calendar year touched, cut at the year bounds.
    /// </summary>
    public IEnumerable<DateRange> SplitYears()
    {
        for (var from = Start; from <= End; from = new LocalDate(from.Year + 1, 1, 1))
            yield return new DateRange(from, LocalDate.Min(End, new LocalDate(from.Year, 12, 31, 23, 59)));
    }

    /// <summary>
    /// One range per calendar month touched, cut at the month bounds.
    /// </summary>
    public IEnumerable<DateRange> SplitMonths()
    {
        for (var from = Start; from <= End; from = from.FirstDateInMonth().AddMonths(1))
            yield return new DateRange(from, LocalDate.Min(End, from.LastDateInMonth()));
    }

    public string ToFormatedString() => FormatString(From, To);

    /// <summary>
    /// "dd.MM.yyyy - dd.MM.yyyy", one date when both fall on the same day, "ab"/"bis" for an open
    /// end, and <paramref name="noDate"/> when neither end is given.
    /// </summary>
    public static string FormatString(LocalDate from, LocalDate to, string noDate = "...")
    {
        var hasFrom = from != null && from > LocalDate.MinDate;
        var hasTo = to != null && to < LocalDate.MaxDate;
        if (!hasFrom && !hasTo) return noDate;
        if (!hasTo) return $"ab {from.ToString("dd.MM.yyyy")}";
        if (!hasFrom) return $"bis {to.ToString("dd.MM.yyyy")}";
        if (from.Date == to.Date) return from.ToString("dd.MM.yyyy");
        return $"{from.ToString("dd.MM.yyyy")} - {to.ToString("dd.MM.yyyy")}";
    }
}
