using Telbezo.Data.Care.SSR;
using Telbezo.Data.DataObject.Versionable;

namespace Telbezo.Data.Care.Signing;

/// <summary>
/// Turns the versions of a plan into PTasks: every task of a version, over the part of the
/// version's validity that the plan's and the task's own From and To leave. Runs of the same task
/// over following versions are joined.
/// </summary>
public class PTaskBuilder(IVersionable<PlanTasks> planTasks)
{
    /// <summary>
    /// The tasks cut to <paramref name="from"/> to <paramref name="to"/> (open when null); with
    /// <paramref name="versionDate"/> only the version valid on that day is read.
    /// </summary>
    public IEnumerable<PTask> GetPlanTasks(LocalDate from, LocalDate to, LocalDate versionDate = null)
    {
        var result = new List<PTask>();
        foreach (var (range, plan) in planTasks.GetValues())
        {
            if (plan == null || (versionDate != null && !range.IsWithin(versionDate))) continue;
            foreach (var def in plan.Tasks)
            {
                var start = LocalDate.Max(range.From, plan.From, def.From);
                var end = LocalDate.Min(range.To, plan.To, def.To);
                if (start > end) continue;
                var task = new PTask(PlanTasks.GetTaskGUID(plan.Id, def.Id), plan.SubjectId, def, start, end, from, to);
                if (task.From <= task.To) result.Add(task);
            }
        }

        return SigningSubjectExtensions.MergePTasks(result, []);
    }

    public IEnumerable<PTask> GetPlanTasksForSpecificVersion(LocalDate date) => GetPlanTasks(null, null, date);
}
