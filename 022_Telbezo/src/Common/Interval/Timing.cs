using Telbezo.Data;

namespace Telbezo.Common.Interval;

/// <summary>
/// A period of the day: a keyword, a description, its start after midnight and its length.
/// </summary>
public record TimingPeriodDef(string Keyword, string Description, TimeSpan SpanToStart, TimeSpan Span)
{
    public static readonly TimingPeriodDef Empty = new(string.Empty, string.Empty, TimeSpan.Zero, TimeSpan.Zero);

    public double MinutesToStart => SpanToStart.TotalMinutes;

    public double MinutesStartToEnd => Span.TotalMinutes;

    /// <summary>
    /// True when the time of day of <paramref name="date"/>, with <paramref name="span"/>, touches
    /// this period, ends included.
    /// </summary>
    public bool IsWithin(LocalDate date, TimeSpan span)
    {
        var start = date.TimeValue;
        return start <= MinutesToStart + MinutesStartToEnd && start + span.TotalMinutes >= MinutesToStart;
    }
}

/// <summary>
/// The periods of the day an organisation plans with, and the view range shown by default.
/// </summary>
public class TimingInfo(IReadOnlyList<TimingPeriodDef> periods, string defaultViewRange)
{
    public static TimingInfo Default { get; } = new(
    [
        new("morgens", "06:00 - 09:00", TimeSpan.FromHours(6), TimeSpan.FromHours(3)),
        new("vormittags", "09:00 - 12:00", TimeSpan.FromHours(9), TimeSpan.FromHours(3)),
        new("mittags", "12:00 - 14:00", TimeSpan.FromHours(12), TimeSpan.FromHours(2)),
        new("nachmittags", "14:00 - 18:00", TimeSpan.FromHours(14), TimeSpan.FromHours(4)),
        new("abends", "18:00 - 22:00", TimeSpan.FromHours(18), TimeSpan.FromHours(4)),
        new("nachts", "22:00 - 23:59", TimeSpan.FromHours(22), TimeSpan.FromMinutes(119)),
    ], TimingContext.ThreeDays);

    public IReadOnlyList<TimingPeriodDef> Periods { get; } = periods;

    public string DefaultViewRange { get; } = defaultViewRange;

    public TimingPeriodDef? FindPeriod(string keyword) =>
        Periods.FirstOrDefault(x => string.Equals(x.Keyword, keyword?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The named period with exactly this start and span, else an unnamed one.
    /// </summary>
    public TimingPeriodDef GetTimingPeriodDef(TimeSpan start, TimeSpan span) =>
        Periods.FirstOrDefault(x => x.SpanToStart == start && x.Span == span) ?? new TimingPeriodDef(string.Empty, string.Empty, start, span);

    public TimingPeriodDef GetTimingPeriodDef(LocalDate date, TimeSpan span) =>
        GetTimingPeriodDef(TimeSpan.FromMinutes(date.TimeValue), span);

    /// <summary>
    /// The keyword of the period the time of day falls in; null when it falls in none.
    /// </summary>
    public string? GetInSpanKeyword(LocalDate date) =>
        Periods.FirstOrDefault(x => date.TimeValue >= x.MinutesToStart && date.TimeValue <= x.MinutesToStart + x.MinutesStartToEnd)?.Keyword;

    /// <summary>
    /// The timing text of a start and span: a period keyword when both match a period, else
    /// "HH:mm" or "HH:mm-HH:mm". Midnight with no span (a whole day) gives an empty text.
    /// </summary>
    public string GetKeyword(LocalDate date, TimeSpan span)
    {
        var start = TimeSpan.FromMinutes(date.TimeValue);
        if (start == TimeSpan.Zero && span == TimeSpan.Zero) return string.Empty;
        var def = GetTimingPeriodDef(start, span);
        if (def.Keyword.Length > 0) return def.Keyword;
        return span > TimeSpan.Zero ? $@"{start:hh\:mm}-{start + span:hh\:mm}" : $@"{start:hh\:mm}";
    }

    /// <summary>
    /// Start and span of the first entry of a timing text; zero and zero when it cannot be read.
    /// </summary>
    public (TimeSpan Start, TimeSpan Span) DecodeKeyword(string keyword) =>
        TimingDefinition.Parse(this, keyword) is { Count: > 0 } list ? list[0] : (TimeSpan.Zero, TimeSpan.Zero);
}

/// <summary>
/// The timing rules in use, and the view ranges of the signing overview built from them.
/// </summary>
public class TimingContext(TimingInfo info)
{
    public const string Day = "tag";
    public const string ThreeDays = "3tage";
    public const string Week = "woche";

    public static TimingContext Default { get; } = new(TimingInfo.Default);

    public TimingInfo Info { get; } = info;

    public TimingParser Parser => new(Info);

    /// <summary>
    /// The view ranges (key, name) the signing overview offers.
    /// </summary>
    public static IDictionary<string, string> GetTaskOverviewRangeNames() => new Dictionary<string, string>
    {
        [Day] = "Tag nach Tageszeiten",
        [ThreeDays] = "3 Tage",
        [Week] = "Woche",
    };

    /// <summary>
    /// The columns of a view range around today plus <paramref name="diff"/> days: "tag" gives the
    /// periods of that day, "3tage" the day before to the day after, "woche" Monday to Sunday, one
    /// whole day each. An unknown key gives none.
    /// </summary>
    public IEnumerable<DateRange> GetRanges(int diff, string taskViewRange)
    {
        var day = LocalDate.Today.AddDays(diff);
        switch (taskViewRange)
        {
            case Day:
                foreach (var p in Info.Periods)
                    yield return new DateRange(day.Add(p.SpanToStart), p.Span);
                break;
            case ThreeDays:
                for (var i = -1; i <= 1; i++)
                    yield return DateRange.WholeDay(day.AddDays(i));
                break;
            case Week:
                var monday = day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
                for (var i = 0; i < 7; i++)
                    yield return DateRange.WholeDay(monday.AddDays(i));
                break;
        }
    }
}

/// <summary>
/// Timing texts of plan tasks: entries separated by "," or ";", each a period keyword of the
/// timing info, a time "8", "8:30", "08.30" or a time range "8-10", "08:00-09:30".
/// </summary>
public static class TimingDefinition
{
    /// <summary>
    /// Start and span of every entry; null when an entry cannot be read. An empty text gives an
    /// empty list.
    /// </summary>
    public static List<(TimeSpan Start, TimeSpan Span)>? Parse(TimingInfo info, string? timing)
    {
        var result = new List<(TimeSpan, TimeSpan)>();
        foreach (var part in (timing ?? string.Empty).Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            if (info.FindPeriod(part) is { } p)
            {
                result.Add((p.SpanToStart, p.Span));
                continue;
            }

            var ends = part.Split('-', StringSplitOptions.TrimEntries);
            if (ends.Length > 2 || !TryTime(ends[0], out var start)) return null;
            var end = start;
            if (ends.Length == 2 && (!TryTime(ends[1], out end) || end < start)) return null;
            result.Add((start, end - start));
        }

        return result;
    }

    public static bool IsValid(TimingContext timingContext, string timing) =>
        Parse((timingContext ?? TimingContext.Default).Info, timing) is { Count: > 0 };

    public static bool IsValid(string timing) => IsValid(TimingContext.Default, timing);

    /// <summary>
    /// The text in its normal form, e.g. "8, Abends" gives "08:00, abends".
    /// </summary>
    public static bool TryCoerce(string value, out string coerced)
    {
        var info = TimingInfo.Default;
        coerced = value;
        var parts = new List<string>();
        foreach (var part in (value ?? string.Empty).Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            if (Parse(info, part) is not { Count: 1 } list) return false;
            parts.Add(info.FindPeriod(part)?.Keyword ?? info.GetKeyword(LocalDate.MinDate.Add(list[0].Start), list[0].Span));
        }

        if (parts.Count == 0) return false;
        coerced = string.Join(", ", parts);
        return true;
    }

    private static bool TryTime(string text, out TimeSpan time)
    {
        time = TimeSpan.Zero;
        var hm = text.Split(':', '.');
        if (hm.Length > 2 || !int.TryParse(hm[0], out var h)) return false;
        var m = 0;
        if (hm.Length == 2 && !int.TryParse(hm[1], out m)) return false;
        if (h is < 0 or > 23 || m is < 0 or > 59) return false;
        time = new TimeSpan(h, m, 0);
        return true;
    }
}

public interface ITimingContextProvider
{
    Task<TimingContext> Get();
}

/// <summary>
/// Hands out the timing context of the given timing info, or the default one.
/// </summary>
public class TimingContextProvider(TimingInfo? timingInfo = null) : ITimingContextProvider
{
    private readonly TimingContext _context = timingInfo == null ? TimingContext.Default : new TimingContext(timingInfo);

    public Task<TimingContext> Get() => Task.FromResult(_context);
}
