using Telbezo.Data;

namespace Telbezo.Common.Interval;

/// <summary>
/// Reads timing texts with the periods of a timing info.
/// </summary>
public class TimingParser(TimingInfo info)
{
    /// <summary>
    /// Each readable entry of a timing text in its normal form: the period keyword, or "HH:mm" /
    /// "HH:mm-HH:mm"; unreadable entries are left out. "8, Abends" gives "08:00" and "abends".
    /// </summary>
    public IEnumerable<string> Pretty(string? timing)
    {
        foreach (var part in (timing ?? string.Empty).Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            if (info.FindPeriod(part) is { } period)
                yield return period.Keyword;
            else if (TimingDefinition.Parse(info, part) is { Count: 1 } list)
                yield return info.GetKeyword(LocalDate.MinDate.Add(list[0].Start), list[0].Span);
        }
    }
}
