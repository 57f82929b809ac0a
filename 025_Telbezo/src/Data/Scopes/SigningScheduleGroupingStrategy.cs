using Telbezo.Common.Interval;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes;

/// <summary>
/// Groups the schedules of the signing overview by the plan reason of their task, in the reasons'
/// order; schedules without a reason (additional tasks, tokens without a plan task) come first
/// under an empty key.
/// </summary>
public class SigningScheduleGroupingStrategy(TimingContext timingContext = null) : ISigningScheduleGroupingStrategy
{
    public TimingContext TimingContext { get; } = timingContext ?? TimingContext.Default;

    public IEnumerable<IGrouping<string, SigningSchedule>> Group(IEnumerable<SigningSchedule> schedules) =>
        schedules
            .OrderBy(x => x.PlanedTask?.Definition?.ReasonSort ?? int.MinValue)
            .GroupBy(x => x.PlanedTask?.Definition?.ReasonKeyword ?? string.Empty);
}
