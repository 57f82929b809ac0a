using Telbezo.Common.Interval;

namespace Telbezo.Data.Care.Signing;

/// <summary>
/// One row of the signing overview: a planned slot of a plan task, the token that signed it, or
/// both. Schedules are not changed once built; SetToken gives a new one. Only the postponement
/// links are set afterwards.
/// </summary>
public class SigningSchedule
{
    public PTask PlanedTask { get; private init; }

    public TToken TaskToken { get; private init; }

    public LocalDate Date { get; private init; }

    public TimeSpan Span { get; private init; }

    /// <summary>
    /// The schedule a postponed token was moved to.
    /// </summary>
    public SigningSchedule PostponedTo { get; set; }

    /// <summary>
    /// The schedule this one was moved from.
    /// </summary>
    public SigningSchedule PostponedFrom { get; set; }

    /// <summary>
    /// The token's keyword, else the plan task's.
    /// </summary>
    public string Keyword => TaskToken?.Keyword is { Length: > 0 } k ? k : PlanedTask?.Definition?.Keyword ?? string.Empty;

    /// <summary>
    /// The plan task's note (markdown), shown under the slot on the web signing page.
    /// </summary>
    public string Note => PlanedTask?.Definition?.Note ?? string.Empty;

    /// <summary>
    /// None while no token signs the slot.
    /// </summary>
    public SignCode SignCode => TaskToken?.SignCode ?? SignCode.None;

    /// <summary>
    /// The token's cause; without a token Postponed for a postponed plan task, OnDemand for an
    /// on-demand one and Planed otherwise.
    /// </summary>
    public Cause Cause => TaskToken != null ? TaskToken.Cause
        : PlanedTask == null ? Cause.NoCause
        : PlanedTask.IsPostponed ? Cause.Postponed
        : PlanedTask.IntervalType == IntervalType.OnDemand ? Cause.OnDemand
        : Cause.Planed;

    /// <summary>
    /// The day a postponed token was moved to, read from its note; null for other schedules.
    /// </summary>
    public LocalDate PostponedToDate
    {
        get
        {
            if (TaskToken?.SignCode != SignCode.Postpone) return null;
            var date = PostponedToHelper.GetTaskTokensPostponedToDate(TaskToken);
            return date == LocalDate.MinValue ? null : date;
        }
    }

    /// <summary>
    /// The day this schedule was moved from: read from the note of a postponed plan task, or the
    /// own date of a postponed token; null otherwise.
    /// </summary>
    public LocalDate PostponedFromDate =>
        PlanedTask?.IsPostponed == true ? PostponedToHelper.GetDateFromNote(PlanedTask.Definition?.Note)
        : SignCode == SignCode.Postpone ? Date
        : null;

    public bool IsOnDemandPlan() => PlanedTask != null && PlanedTask.IntervalType == IntervalType.OnDemand;

    /// <summary>
    /// A copy of the token's data, else of the plan task's.
    /// </summary>
    public IDictionary<string, string> GetDataCollecion() =>
        new Dictionary<string, string>((IDictionary<string, string>)TaskToken?.DataCollection ?? (IDictionary<string, string>)PlanedTask?.Definition?.DataCollection ?? new Dictionary<string, string>());

    /// <summary>
    /// A slot of the task from <paramref name="from"/> to <paramref name="to"/>; no end gives no
    /// span.
    /// </summary>
    public static SigningSchedule Create(PTask task, LocalDate from, LocalDate to)
    {
        var date = from ?? task?.From;
        return new SigningSchedule
        {
            PlanedTask = task,
            Date = date,
            Span = to != null && date != null && to > date ? to.Subtract(date) : TimeSpan.Zero,
        };
    }

    /// <summary>
    /// The slot the token was scheduled for (its date when it has none), for the task if given.
    /// </summary>
    public static SigningSchedule Create(PTask task, TToken token) => new()
    {
        PlanedTask = task,
        TaskToken = token,
        Date = token.ScheduledFor ?? token.Date,
        Span = token.ScheduledSpan.ToTimeSpanEx() ?? TimeSpan.Zero,
    };

    /// <summary>
    /// A row for a token that belongs to no plan task.
    /// </summary>
    public static SigningSchedule ForKeyword(TToken token) => Create(null, token);

    /// <summary>
    /// The same slot and links, signed by <paramref name="token"/>.
    /// </summary>
    public static SigningSchedule SetToken(SigningSchedule schedule, TToken token) => new()
    {
        PlanedTask = schedule.PlanedTask,
        TaskToken = token,
        Date = schedule.Date,
        Span = schedule.Span,
        PostponedTo = schedule.PostponedTo,
        PostponedFrom = schedule.PostponedFrom,
    };
}

/// <summary>
/// The slots of one plan task: its interval gives the days, its timing the times of day.
/// </summary>
public class ScheduleForPlanTask(PTask task, TimingContext timingContext)
{
    public PTask Task { get; } = task;

    public IntervalType IntervalType => Task.IntervalType;

    /// <summary>
    /// (start, end) of every slot from <paramref name="from"/> to <paramref name="to"/>: each day
    /// of the interval at each time of the timing; a task without timing gets the whole day as a
    /// point at midnight.
    /// </summary>
    public IEnumerable<(LocalDate, LocalDate)> GetSchedule(LocalDate from, LocalDate to)
    {
        var times = TimingDefinition.Parse((timingContext ?? TimingContext.Default).Info, Task.Timing);
        if (times == null || times.Count == 0) times = [(TimeSpan.Zero, TimeSpan.Zero)];
        var incrementor = Task.GetIncrementor();
        if (incrementor == null) yield break;
        foreach (var day in incrementor.GetDates(from, to))
        {
            foreach (var (start, span) in times)
            {
                var slot = day.Add(start);
                yield return (slot, slot.Add(span));
            }
        }
    }
}
