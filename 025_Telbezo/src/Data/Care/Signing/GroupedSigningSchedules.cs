/*
 * Groups signing schedules by keyword, using GroupedSigningSchedules as the result record.
 * SigningSchedulesGroupingStrategy.Group lazily yields a record only for a keyword that has
 * exactly one schedule, and only when that schedule still has SignCode None. Each yielded record
 * carries a timing keyword from the injected TimingContext, looked up from that schedule's date
 * and span.
 */
using Telbezo.Common.Interval;
using Uid = System.String;

namespace Telbezo.Data.Care.Signing;

public record GroupedSigningSchedules
{
    /// <summary>
    /// Empty has a null Timing, because only an object initializer sets that property.
    /// </summary>
    public static readonly GroupedSigningSchedules Empty = new GroupedSigningSchedules(string.Empty, Array.Empty<SigningSchedule>());

    public string Keyword { get; init; } = string.Empty;

    public SigningSchedule[] Schedules { get; init; } = Array.Empty<SigningSchedule>();

    public GroupedSigningSchedules(
        string keyword, 
        SigningSchedule[] schedules)
    {
        Keyword = keyword;
        Schedules = schedules;
    }

#pragma warning disable CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.
    /// <summary>
    /// Not set by the constructor, so it is null unless an object initializer assigns it, as Group
    /// does.
    /// </summary>
    public string Timing { get; init; }
#pragma warning restore CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.
}

public class SigningSchedulesGroupingStrategy
{
    private readonly TimingContext _timingContext;

    public SigningSchedulesGroupingStrategy(TimingContext timingContext)
    {
        _timingContext = timingContext;
    }
    public IEnumerable<GroupedSigningSchedules> Group(TimingPeriodDef block, IEnumerable<SigningSchedule> schedules)
    {
        // Builds tuples of (start as a time of day from Date.TimeValue read as minutes, span,
        // score 0, schedule). Only planned or postponed schedules are included.
        var candidateSchedules = schedules.Where(x => x.Cause == Cause.Planed || x.Cause == Cause.Postponed)
            .Select(x => (TimeSpan.FromMinutes(x.Date.TimeValue), x.Span, 0, x))
            .ToArray();

        // Groups schedules with a positive span by planned task id, keeping only tasks that occur
        // more than once.
        foreach (var group in candidateSchedules
            .Where(x => x.Span > TimeSpan.Zero)
            .GroupBy(x => x.x.PlanedTask.Id)
            .Select(x => x.ToArray())
            .Where(x => x.Length > 1))
        {
            // Cuts the first item's span into equal slices laid end to end from the first item's
            // start. Three items of a 90-minute task starting at 08:00 get 30-minute slices at
            // 08:00, 08:30 and 09:00.
            var halfSpan = TimeSpan.FromMinutes(group[0].Span.TotalMinutes / group.Length);

            var current = group[0].Item1;

            foreach (var item in group)
            {
                var idx = candidateSchedules.IndexOf(item);

                candidateSchedules[idx] = (
                    current,
                    halfSpan,
                    GetScore(block, current, halfSpan),
                    candidateSchedules[idx].x);

                current = current.Add(halfSpan);
            }
        }

        var all = schedules.GroupBy(x => x.Keyword).ToArray();

        foreach (var group in all)
        {
            // Skips a keyword that has several schedules, or whose single schedule already carries
            // a sign code.
            if (group.All(x => x.SignCode != SignCode.None)
                || group.Count() != 1)
            {
                continue;
            }

            var task = group.First();

            var timing = _timingContext.Info.GetKeyword(task.Date, task.Span);

            yield return new GroupedSigningSchedules(group.Key, group.ToArray())
            {
                Timing = timing,
            };
        }
    }

    /// <summary>
    /// Scores a slice's midpoint against the block, which runs from MinutesToStart to
    /// MinutesToStart + MinutesStartToEnd. For a block of 480..600, a 30-minute slice at 510 has
    /// its midpoint at 525 and scores 0. A midpoint below 480 gives -1, one above 600 gives 1, and
    /// the bounds themselves count as inside.
    /// </summary>
    int GetScore(TimingPeriodDef block, TimeSpan start, TimeSpan span)
    {
        var mid = start.TotalMinutes + (span.TotalMinutes / 2);

        if (mid < block.MinutesToStart)
        {
            return -1;
        }

        if (mid > block.MinutesToStart + block.MinutesStartToEnd)
        {
            return 1;
        }

        return 0;
    }
}
