/*
 * Loads a subject's plan tasks and their reasons for a date, giving the tasks and reasons in
 * display order plus the subject's task groups. SetSubjectId does all the work: it resets the
 * state, fetches task groups (current or historical), builds reasons from the provider's entries,
 * flattens and sorts the tasks, and drops reasons with no tasks. It then applies the groups and
 * computes the next occurrence for tasks with an interval. The three result properties and
 * GetTasksOfReason hold nothing until SetSubjectId has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class TasksDataScope(PTaskProvider pTaskProvider, ICmdQryEngine cmdQryEngine, ISystemClock systemClock)
{
    public Uid SubjectId { get; private set; }

    public PlanTaskScopeExtended[] Tasks { get; private set; }

    public ReasonEntry[] Reasons { get; set; }

    public PlanTasksGroups PlanTasksGroupDO { get; private set; }

    public PlanTaskScope[] GetTasksOfReason(Uid reasonId) =>
        Tasks.Where(x => x.PlanReasonId == reasonId).ToArray();

    public async Task<object> SetSubjectId(Uid subjectId, PlansDataScope ps)
    {
        var now = systemClock.LdNow();
        var date = ps?.Date != null
            ? ps.Date
            : now;
        // With no plan date the date is now, so this is true; any date later than one minute
        // before now counts as today and reads live data.
        var isToday = now.AddMinutes(-1) < date;
        
        SubjectId = subjectId;
        // The results are cleared first, so calling again on the same instance never keeps the
        // previous subject's data.
        Tasks = null;
        Reasons = null;
        PlanTasksGroupDO = null;
        if (subjectId.IsNullOrEmpty())
            return this;
        
        var da = new DataObjectAccess(cmdQryEngine);
        // Past dates read the history repository and take a read-only snapshot as of that date.
        var planTasksGroups = isToday
            ? await da.GetDataObjectRepository<PlanTasksGroups>().GetDataObject(subjectId)
            : (await da.GetDataObjectHistoryRepository<PlanTasksGroups>(date).GetDataObject(subjectId)).GetReadOnlyDataObject<PlanTasksGroups>(date);
        // A missing object or one with no groups leaves PlanTasksGroupDO null, so Apply is skipped
        // later.
        if (planTasksGroups?.Groups.Count > 0)
        {
            PlanTasksGroupDO = planTasksGroups;
        }

        var entries = await pTaskProvider.GetEntriesAsync(SubjectId, date);
        // Untitled entries get no reason, but their tasks are still collected below with ID 0 and
        // no PlanTitle.
        var reasons = entries
            .Where(x => !string.IsNullOrEmpty(x.Title))
            .Select(x =>
            {
                // A reason missing from the plan scope gets ID 0 and Sort 0, so it sorts ahead of
                // reasons with a positive Sort.
                var reason = ps != null && ps.PlanReasons != null
                    ? ps.PlanReasons.Where(y => y.PlanReasonId == x.PlanReasonId).FirstOrDefault()
                    : null;
                return new ReasonEntry()
                {
                    ID = reason?.ID ?? 0,
                    Sort = reason?.Sort ?? 0,
                    PlanReasonId = x.PlanReasonId,
                    Title = x.Title,
                    Note = x.Note,
                    HasText = x.HasText,
                };
            })
            .ToList()
            .OrderBy(x => x.Sort)
            .ThenBy(x => x.Title)
            .ToList();
        // Tasks follow their reason's position in the sorted list, then Sort, then Keyword.
        // IndexOf gives -1 for tasks of untitled entries, so those come first.
        var tasks = entries
            .SelectMany(x => x.Tasks.Select(y => new PlanTaskScopeExtended(systemClock, y)
            {
                ID = reasons.Where(z => z.PlanReasonId == x.PlanReasonId).Select(z => z.ID).FirstOrDefault(),
                PlanTitle = reasons.Where(z => z.PlanReasonId == x.PlanReasonId).Select(z => z.Title).FirstOrDefault(),
                PlanReasonId = x.PlanReasonId,
                PlanTaskID = y.Id,
            }))
            .OrderBy(x => reasons.IndexOf(reasons.Where(r => r.PlanReasonId == x.PlanReasonId).FirstOrDefault()))
            .ThenBy(x => x.Sort)
            .ThenBy(x => x.Keyword)
            .ToList();
        var reasonsWithTasks = tasks.Select(x => x.PlanReasonId).Distinct().ToArray();
        // The snapshot via ToArray lets the list be changed inside the loop.
        foreach (var r in reasons.Where(x => !reasonsWithTasks.Contains(x.PlanReasonId)).ToArray())
        {
            reasons.Remove(r);
        }

        Reasons = reasons.ToArray();
     
        PlanTasksGroupDO?.Apply(tasks);

        foreach (var task in tasks.Where(x => !string.IsNullOrEmpty(x.Interval)))
        {
            var incrementor = IntervalIncrementorHelper.Create(task.Interval, task.From, task.To);
            // An interval that yields no incrementor, or whose ApproxDiff is 7 or less, leaves
            // Next unset.
            if (incrementor == null || incrementor.ApproxDiff <= 7)
                continue;
            task.Next = incrementor.Next(null, task.From, task.To);
            // When a period is set and the next date equals From_Def, Next is cleared.
            if (!string.IsNullOrEmpty(task.Period) && task.Next == task.From_Def)
            {
                task.Next = null;
            }
        }
        Tasks = tasks.ToArray();
        return this;
    }

    public class PlanTaskScopeExtended(ISystemClock systemClock, PTask pt) : PlanTaskScope(systemClock, pt)
    {
        public int ID { get; set; }
        public string PlanTitle { get; set; }
        public Uid PlanTaskID { get; set; }
        public Uid PlanReasonId { get; set; }
    }
    
    public class ReasonEntry
    {
        public Uid PlanReasonId { get; set; }
        public int ID { get; set; }
        public int Sort { get; set; }
        public string Title { get; set; }
        public string Note { get; set; }
        public bool HasText { get; set; }
    }
}
