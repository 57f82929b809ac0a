namespace Telbezo.Data;

/// <summary>
/// Named dates; MinValue and MaxValue are the same dates as MinDate and MaxDate.
/// </summary>
public sealed partial class LocalDate
{
    public static LocalDate Today => new(DateTime.Today);
    public static LocalDate Yesterday => Today.AddDays(-1);
    public static LocalDate Tomorrow => Today.AddDays(1);
    public static LocalDate MinValue => MinDate;
    public static LocalDate MaxValue => MaxDate;
    /// <summary>
    /// A missing date; compares equal only to null.
    /// </summary>
    public static LocalDate? Null => null;
}
