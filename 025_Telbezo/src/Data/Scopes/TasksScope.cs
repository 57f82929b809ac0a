/*
 * Wraps TasksDataScope for a subject, building a new data scope from the factory on each
 * SetSubjectId call and loading it with the plans scope's data. It returns itself once loading has
 * finished.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes;

public class TasksScope(Func<TasksDataScope> tasksDataScopeFactory)
{
    public Uid SubjectId { get; set; }
    public TasksDataScope TasksDataScope { get; private set; }

    public async Task<object> SetSubjectId(Uid subjectId, PlansScope ps)
    {
        SubjectId = subjectId;
        // A new instance on each call means earlier results are dropped, not merged.
        this.TasksDataScope = tasksDataScopeFactory();
        // A null plans scope passes null, so the data scope uses the current time as its date.
        await this.TasksDataScope.SetSubjectId(subjectId, ps?.PlansDataScope);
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
        public string Title { get; set; }
        public string Note { get; set; }
    }
}
