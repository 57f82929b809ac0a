namespace Telbezo.Data;

/// <summary>
/// The LocalDate counterparts of DateTimeHelper: day and month bounds at minute precision,
/// one-minute steps, and the Period (minutes) to TimeSpan conversions. Null in gives null out.
/// </summary>
public static class LocalDateHelper
{
    /// <summary>
    /// The last minute of the day, e.g. 5 May 10:30 gives 5 May 23:59.
    /// </summary>
    public static LocalDate DayEndDate(this LocalDate date) => date?.Date.AddDays(1).Dec();

    public static LocalDate Dec(this LocalDate date) => date == null ? null : date <= LocalDate.MinDate ? LocalDate.MinDate : date.AddMinutes(-1);

    public static LocalDate Inc(this LocalDate date) => date == null ? null : date >= LocalDate.MaxDate ? LocalDate.MaxDate : date.AddMinutes(1);

    /// <summary>
    /// Rounds down to a multiple of roundTicks within DateTimeHelper's bounds, e.g. 10:08 with ten
    /// minutes gives 10:00.
    /// </summary>
    public static LocalDate Clip(this LocalDate date, long roundTicks) => date == null ? null : new LocalDate(Telbezo.Common.DateTimeHelper.Clip(date.ToDateTime(), roundTicks));

    public static LocalDate FirstDateInMonth(this LocalDate date) => date == null ? null : new LocalDate(date.Year, date.Month, 1);

    /// <summary>
    /// The last minute of the month, e.g. February 2024 gives 29 Feb 23:59.
    /// </summary>
    public static LocalDate LastDateInMonth(this LocalDate date) => date?.FirstDateInMonth().AddMonths(1).Dec();

    /// <summary>
    /// The Monday (start of day) of the date's week.
    /// </summary>
    public static LocalDate FirstDateOfWeek(this LocalDate date) =>
        date == null ? null : new LocalDate(Telbezo.Common.DateTimeHelper.FirstDateOfWeek(date.ToDateTime()));

    /// <summary>
    /// The last minute of the date's week (Sunday 23:59), like LastDateInMonth.
    /// </summary>
    public static LocalDate LastDateOfWeek(this LocalDate date) => date?.FirstDateOfWeek().AddDays(7).Dec();

    public static TimeSpan? ToTimeSpanEx(this Period period) => period == null ? null : TimeSpan.FromMinutes(period.Minutes);

    /// <summary>
    /// No span gives an empty period (0 minutes), so an entry always carries one.
    /// </summary>
    public static Period ToPeriodEx(this TimeSpan? span) => new() { Minutes = (int)Math.Round(span?.TotalMinutes ?? 0) };
}
