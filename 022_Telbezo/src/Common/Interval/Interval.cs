using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using Telbezo.Data;

namespace Telbezo.Common.Interval;

/// <summary>
/// How the dates of an interval come about.
/// </summary>
public enum IntervalType
{
    None = 0,
    NoInterval,
    Daily,
    DayBased,
    OneDays,
    SingleTime,
    SpecificDate,
    IntraDate,
    OnDemand,
    Group,
    Additional,
}

/// <summary>
/// Yields the dates (day starts) of an interval text such as "täglich" or "alle 3 Tage" between a
/// from and an optional to date.
/// </summary>
public interface IIntervalIncrementor : INotifyPropertyChanged
{
    IntervalType IntervalType { get; }

    /// <summary>
    /// True when the dates depend on the start date (as "alle 3 Tage" does, "täglich" does not).
    /// </summary>
    bool IsStartDateSpecific { get; }

    /// <summary>
    /// About how many days lie between two dates; 0 when the interval has no dates of its own.
    /// </summary>
    int ApproxDiff { get; }

    /// <summary>
    /// The first date after <paramref name="after"/> (or the first from <paramref name="from"/> on
    /// when it is null) not later than <paramref name="to"/>; null when there is none.
    /// </summary>
    LocalDate? Next(LocalDate? after, LocalDate from, LocalDate? to);

    /// <summary>
    /// Same as Next.
    /// </summary>
    LocalDate? First(LocalDate? after, LocalDate from, LocalDate? to);

    IEnumerable<LocalDate> GetDates();

    IEnumerable<LocalDate> GetDates(LocalDate from, LocalDate? to);

    /// <summary>
    /// A German description with the start date where it matters; the plain interval text when
    /// descriptions are not allowed.
    /// </summary>
    string GetDescription(bool allowDescription = true);
}

/// <summary>
/// An interval text with its from/to dates. ToString gives the normalised interval text.
/// </summary>
public class IntervalIncrementor : IIntervalIncrementor
{
    private readonly Func<LocalDate, bool> _isDate;
    private readonly string _text;

    internal IntervalIncrementor(string text, IntervalType type, LocalDate from, LocalDate? to,
        Func<LocalDate, bool> isDate, int approxDiff, bool isStartDateSpecific = false)
    {
        _text = text;
        IntervalType = type;
        From = (from ?? LocalDate.MinDate).DayStartDate();
        To = to;
        _isDate = isDate;
        ApproxDiff = approxDiff;
        IsStartDateSpecific = isStartDateSpecific;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public IntervalType IntervalType { get; }
    public bool IsStartDateSpecific { get; }
    public int ApproxDiff { get; }
    public LocalDate From { get; }
    public LocalDate? To { get; }

    public LocalDate? Next(LocalDate? after, LocalDate from, LocalDate? to)
    {
        if (ApproxDiff == 0) return null;
        var start = (from ?? From).DayStartDate();
        if (after != null && after.DayStartDate() >= start) start = after.DayStartDate().AddDays(1);
        if (start < From) start = From;
        var end = LocalDate.Min(to ?? LocalDate.MaxDate, To ?? LocalDate.MaxDate);
        for (var d = start; d <= end; d = d.AddDays(1))
        {
            if (_isDate(d)) return d;
        }

        return null;
    }

    public LocalDate? First(LocalDate? after, LocalDate from, LocalDate? to) => Next(after, from, to);

    public IEnumerable<LocalDate> GetDates() => GetDates(From, To);

    public IEnumerable<LocalDate> GetDates(LocalDate from, LocalDate? to)
    {
        for (var d = Next(null, from, to); d != null; d = Next(d, from, to))
            yield return d;
    }

    public virtual string GetDescription(bool allowDescription = true) =>
        allowDescription && IsStartDateSpecific ? $"{ToString()} ab {From.ToDateTime():dd.MM.yyyy}" : ToString();

    public override string ToString() => _text;

    protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}

/// <summary>
/// "wie Gruppe X": the task follows the dates of the plan group X, so it has none of its own.
/// </summary>
public class IntervalIncrementorLikeGroup(string? group, LocalDate from, LocalDate? to)
    : IntervalIncrementor(string.Empty, IntervalType.Group, from, to, _ => false, 0)
{
    private string? _group = group;

    public string? Group
    {
        get => _group;
        set
        {
            if (_group == value) return;
            _group = value;
            OnPropertyChanged(nameof(Group));
        }
    }

    public override string ToString() => $"{IntervalIncrementorFactory.LikeGroupText} {Group}".TrimEnd();
}

/// <summary>
/// Reads interval texts. Known forms (case is ignored): "täglich", "alle N Tage", "wöchentlich
/// Mo,Mi", "monatlich am N.", "einmalig", "am dd.MM.yyyy", "mehrmals täglich", "bei Bedarf",
/// "bei Bedarf mit Kontrolle", "wie Gruppe X", "zusätzlich", "kein Intervall".
/// </summary>
public static class IntervalIncrementorFactory
{
    public const string LikeGroupText = "wie Gruppe";

    public static readonly Regex OnDemandPattern = new(@"^\s*bei Bedarf\b", RegexOptions.IgnoreCase);
    public static readonly Regex OnDemandwithMonitorPattern = new(@"^\s*bei Bedarf mit Kontrolle\b", RegexOptions.IgnoreCase);
    private static readonly Regex LikeGroupPattern = new(@"^\s*wie Gruppe\s*(?<group>.*?)\s*$", RegexOptions.IgnoreCase);
    private static readonly Regex EveryNDays = new(@"^\s*alle (?<n>\d+) Tage\s*$", RegexOptions.IgnoreCase);
    private static readonly Regex Weekly = new(@"^\s*wöchentlich\s+(?<days>(Mo|Di|Mi|Do|Fr|Sa|So)(\s*,\s*(Mo|Di|Mi|Do|Fr|Sa|So))*)\s*$", RegexOptions.IgnoreCase);
    private static readonly Regex Monthly = new(@"^\s*monatlich am (?<d>\d{1,2})\.\s*$", RegexOptions.IgnoreCase);
    private static readonly Regex AtDate = new(@"^\s*am (?<date>\d{1,2}\.\d{1,2}\.\d{4})\s*$", RegexOptions.IgnoreCase);
    private static readonly string[] WeekDays = ["So", "Mo", "Di", "Mi", "Do", "Fr", "Sa"];

    /// <summary>
    /// Null for an empty or unknown text.
    /// </summary>
    public static IIntervalIncrementor? Create(string? interval, LocalDate from, LocalDate? to)
    {
        var text = interval?.Trim() ?? string.Empty;
        from = (from ?? LocalDate.MinDate).DayStartDate();
        Match m;
        if (text.Length == 0) return null;
        if (OnDemandPattern.IsMatch(text)) return new IntervalIncrementor(text, IntervalType.OnDemand, from, to, _ => false, 0);
        if ((m = LikeGroupPattern.Match(text)).Success) return new IntervalIncrementorLikeGroup(m.Groups["group"].Value is { Length: > 0 } g ? g : null, from, to);
        if (Is(text, "täglich")) return new IntervalIncrementor("täglich", IntervalType.DayBased, from, to, _ => true, 1);
        if (Is(text, "mehrmals täglich")) return new IntervalIncrementor("mehrmals täglich", IntervalType.IntraDate, from, to, _ => true, 1);
        if (Is(text, "einmalig")) return new IntervalIncrementor("einmalig", IntervalType.SingleTime, from, to, d => d == from, 1, true);
        if (Is(text, "zusätzlich")) return new IntervalIncrementor("zusätzlich", IntervalType.Additional, from, to, _ => false, 0);
        if (Is(text, "kein Intervall")) return new IntervalIncrementor("kein Intervall", IntervalType.NoInterval, from, to, _ => false, 0);
        if ((m = EveryNDays.Match(text)).Success && int.TryParse(m.Groups["n"].Value, out var n) && n > 0)
        {
            var start = from;
            return n == 1
                ? new IntervalIncrementor("täglich", IntervalType.DayBased, from, to, _ => true, 1)
                : new IntervalIncrementor($"alle {n} Tage", IntervalType.DayBased, from, to,
                    d => (int)Math.Round(d.Subtract(start).TotalDays) % n == 0, n, true);
        }

        if ((m = Weekly.Match(text)).Success)
        {
            var days = m.Groups["days"].Value.Split(',').Select(x => Array.FindIndex(WeekDays, w => string.Equals(w, x.Trim(), StringComparison.OrdinalIgnoreCase))).ToHashSet();
            var names = string.Join(",", days.OrderBy(x => (x + 6) % 7).Select(x => WeekDays[x]));
            return new IntervalIncrementor($"wöchentlich {names}", IntervalType.DayBased, from, to, d => days.Contains((int)d.DayOfWeek), Math.Max(1, 7 / days.Count));
        }

        if ((m = Monthly.Match(text)).Success && int.TryParse(m.Groups["d"].Value, out var day) && day is >= 1 and <= 31)
            return new IntervalIncrementor($"monatlich am {day}.", IntervalType.DayBased, from, to, d => d.Day == day, 30);
        if ((m = AtDate.Match(text)).Success && DateTime.TryParseExact(m.Groups["date"].Value, "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var at))
        {
            var date = new LocalDate(at);
            return new IntervalIncrementor($"am {at:dd.MM.yyyy}", IntervalType.SpecificDate, from, to, d => d == date, 1);
        }

        return null;
    }

    private static bool Is(string text, string word) => string.Equals(text, word, StringComparison.OrdinalIgnoreCase);
}

public static class IntervalIncrementorHelper
{
    /// <summary>
    /// The incrementor of an interval text from <paramref name="from"/> (default: MinDate) to
    /// <paramref name="to"/> (open when null); null for an empty or unknown text.
    /// </summary>
    public static IIntervalIncrementor? Create(this string? interval, LocalDate? from = null, LocalDate? to = null) =>
        IntervalIncrementorFactory.Create(interval, from ?? LocalDate.MinDate, to);

    public static bool IsLikeGroupInterval(this string? interval) =>
        interval != null && interval.TrimStart().StartsWith(IntervalIncrementorFactory.LikeGroupText, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// True for "wie Gruppe <paramref name="group"/>".
    /// </summary>
    public static bool IsLikeGroupInterval(this string? interval, string group) =>
        interval.IsLikeGroupInterval() && Create(interval) is IntervalIncrementorLikeGroup g && string.Equals(g.Group, group, StringComparison.OrdinalIgnoreCase);
}
