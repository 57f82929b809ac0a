using System.Linq;

namespace Telbezo.Data;

/// <summary>
/// Day,Month,Year,Minutes can be read from the same protocol object. The hand-written half of the
/// generated LocalDate message (carried over from the first commit's Data.cs, whose generated part
/// the build now regenerates from protos/data/data.proto), plus the named dates callers use.
/// </summary>
public sealed partial class LocalDate : global::System.IComparable, global::System.IComparable<LocalDate>, global::Google.Protobuf.ICustomDiagnosticMessage
{
  internal const int DayBits = 6;
  internal const int MonthBits = 5;
  internal const int YearBits = 15;
  const int DayMonthBits = DayBits + MonthBits;
  const int DayMask = (1 << DayBits) - 1;
  const int MonthMask = ((1 << (MonthBits + DayBits)) - 1) & (~DayMask);
  const int YearMask = ((1 << (DayBits + MonthBits + YearBits)) - 1) & (~(DayMask | MonthMask));
#pragma warning disable 1591
  /// <summary>
  /// A new instance holds 0 in both fields, which reads as 0001-01-01 00:00.
  /// </summary>
  public static LocalDate Empty {
    get { return new LocalDate(); }
  }
  public static LocalDate MinDate {
    get { return new LocalDate(1900, 1, 1, 0, 0); }
  }
  public static LocalDate MaxDate {
    get { return new LocalDate(2077, 12, 31, 23, 59); }
  }
  /// <summary>
  /// All arithmetic goes through DateTime and back, so seconds and smaller parts of the result are
  /// dropped. A result outside DateTime's range throws.
  /// </summary>
  public LocalDate AddDays(double value) { return new LocalDate(ToDateTime().AddDays(value)); }
  public LocalDate AddMinutes(double value) { return new LocalDate(ToDateTime().AddMinutes(value)); }
  public LocalDate AddHours(double value) { return new LocalDate(ToDateTime().AddHours(value)); }
  public LocalDate AddMonths(int value) { return new LocalDate(ToDateTime().AddMonths(value)); }
  public LocalDate AddYears(int value) { return new LocalDate(ToDateTime().AddYears(value)); }
  public LocalDate Add(global::System.TimeSpan value) { return new LocalDate(ToDateTime().Add(value)); }
  public LocalDate Subtract(global::System.TimeSpan value) { return new LocalDate(ToDateTime().Subtract(value)); }
  public global::System.TimeSpan Subtract(LocalDate value) { return ToDateTime().Subtract(value.ToDateTime()); }

  /// <summary>
  /// Copies only the packed date, so unknown fields are not carried over. Date gives the same
  /// result.
  /// </summary>
  public LocalDate DayStartDate() { return new LocalDate {DateValue = DateValue, TimeValue = 0}; }
  public LocalDate(int year, int month, int day) {
    SetValue(year, month, day, 0);
  }
  public LocalDate(int year, int month, int day, int hour, int minute) {
    SetValue(year, month, day, hour * 60 + minute);
  }
  public LocalDate(int year, int month, int day, int timeValue) {
    SetValue(year, month, day, timeValue);
  }
  public LocalDate(global::System.DateTime date) {
    SetValue(date.Year, date.Month, date.Day, date.Hour * 60 + date.Minute);
  }

  /// <summary>
  /// Year needs no mask because it occupies the highest used bits.
  /// </summary>
  public int Year { get { return (DateValue >> DayMonthBits) + 1; } }
  public int Month { get { return ((DateValue & MonthMask) >> DayBits) + 1; } }
  public int Day { get { return (DateValue & DayMask) + 1; } }
  /// <summary>
  /// TimeValue is minutes since midnight, 0..1439 when set through SetValue. The property setter
  /// does not check it, and Hours of 24 or more makes ToDateTime throw.
  /// </summary>
  public int Hours { get { return TimeValue / 60; } }
  public int Minutes { get { return TimeValue % 60; } }
  public global::System.DayOfWeek DayOfWeek { get { return ToDateTime().DayOfWeek; } }
  public LocalDate Date { get { return new LocalDate {DateValue = DateValue}; } }
  void SetValue(int year, int month, int day, int minutes) {
    if (month < 1 || month > 12) throw new ArgumentOutOfRangeException($"Month {month} is not valid!");
    // Day is only checked against 1..31, not against the month's length, so 30 February is stored,
    // and ToDateTime rejects it when DateTime is constructed.
    if (day < 1 || day > 31) throw new ArgumentOutOfRangeException($"Day {day} is not valid!");
    // Packs year-1 into bits 11 and up, month-1 into bits 6-10 and day-1 into bits 0-5, so plain
    // integer comparison of DateValue orders by year, then month, then day. Example: 2024-03-15
    // gives 2023*2048 + 2*64 + 14 = 4143246.
    DateValue = (year - 1 << DayMonthBits) | (month - 1 << DayBits) | (day - 1);
    if (minutes < 0) throw new ArgumentOutOfRangeException($"Minutes {minutes} is not valid!");
    if (minutes > 23 * 60 + 59) throw new ArgumentOutOfRangeException($"Minutes {minutes} is not valid!");
    TimeValue = minutes;
  }
  public int CompareTo(LocalDate other) {
    int result;
    // A null argument is compared as if both fields were 0, so null ranks equal to Empty, and
    // Empty ranks below any date built through SetValue.
    return (result = DateValue.CompareTo(other?.DateValue ?? 0)) == 0 ? result = TimeValue.CompareTo(other?.TimeValue ?? 0) : result;
  }
  public global::System.DateTime ToDateTime() {
    return new global::System.DateTime(Year, Month, Day, Hours, Minutes, 0);
  }
  public bool IsStartOfDay()
  {
    return (TimeValue == 0);
  }

  public int CompareTo(object obj)
  {
    return CompareTo(obj as LocalDate);
  }

  /// <summary>
  /// Returns the string we want logged to diagnostic logs.
  /// </summary>
  public string ToDiagnosticString()
  {
    // Midnight prints as a date only, for example "2024/03/15". Any other time prints as
    // "2024-03-15T08:30:00Z".
    return TimeValue == 0 ? $"\"{Year:0000}/{Month:00}/{Day:00}\"" : $"\"{Date.Year:0000}-{Date.Month:00}-{Date.Day:00}T{Hours:00}:{Minutes:00}:00Z\"";
  }
  // == != < > >= <= operator support
  public static bool operator ==(LocalDate left, LocalDate right) {
    return Equals(left, right);
  }
  public static bool operator !=(LocalDate left, LocalDate right) {
    return !Equals(left, right);
  }
  public static bool operator >(LocalDate left, LocalDate right) {
    // Returns false when either side is null, so null is neither before nor after any value.
    return left != null && right != null && (left.DateValue > right.DateValue || (left.DateValue == right.DateValue && left.TimeValue > right.TimeValue));
  }
  public static bool operator <(LocalDate left, LocalDate right) {
    return left != null && right != null && (left.DateValue < right.DateValue || (left.DateValue == right.DateValue && left.TimeValue < right.TimeValue));
  }
  /// <summary>
  /// Equality also compares unknown fields, so two values with the same date and time can differ
  /// under &gt;= and &lt;= if one of them carries extra fields.
  /// </summary>
  public static bool operator >=(LocalDate left, LocalDate right) {
    return left == right || left > right;
  }
  public static bool operator <=(LocalDate left, LocalDate right) {
    return left == right || left < right;
  }
  public static LocalDate Min(params LocalDate[] dates) {
    // Starts from MaxDate, so with no non-null argument the result is MaxDate, not null. A null
    // array throws in Where.
    LocalDate minDate = MaxDate;
    foreach (LocalDate date in dates.Where(x => x != null)) if (date < minDate) minDate = date;
    return minDate;
  }
  public static LocalDate Max(params LocalDate[] dates) {
    // Starts from MinDate, so with no non-null argument the result is MinDate, and Empty values
    // never win.
    LocalDate maxDate = MinDate;
    foreach (LocalDate date in dates.Where(x => x != null)) if (date > maxDate) maxDate = date;
    return maxDate;
  }
  public static LocalDate MinMax(LocalDate date, LocalDate min, LocalDate max) {
    // Because < and > are false on null, a null min or max leaves that side unclamped, and a null
    // date comes back as null.
    return date < min ? min : date > max ? max : date;
  }
  public string ToString(string format)
  {
    return ToDateTime().ToString(format);
  }
#pragma warning restore 1591

  public static LocalDate Today => new(DateTime.Today);
  public static LocalDate Yesterday => Today.AddDays(-1);
  public static LocalDate Tomorrow => Today.AddDays(1);
  /// <summary>
  /// MinValue and MaxValue are the same dates as MinDate and MaxDate.
  /// </summary>
  public static LocalDate MinValue => MinDate;
  public static LocalDate MaxValue => MaxDate;
  /// <summary>
  /// A missing date; compares equal only to null.
  /// </summary>
  public static LocalDate? Null => null;
}
