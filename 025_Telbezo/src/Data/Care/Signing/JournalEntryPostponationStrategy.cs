/*
 * Creates a one-day plan for a postponed task. A new PlanTasks covering the target day is added to
 * uow.DoE. PlanTasksEditStrategy then adds a task carrying the schedule's keyword, standard task
 * and data collection. Finally, the journal entry and the new plan are linked both ways through
 * PostponedFrom and PostponedPlanTasks.
 */
using Newtonsoft.Json;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care.Edit;
using Telbezo.Data.DataObject.Versionable;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.Care.Signing;

public class JournalEntryPostponationStrategy
{
    public async Task<PlanTasks> CreatePostponed(IUnitOfWork uow, ISystemClock systemClock, JournalEntry jet, SigningSchedule schedule, LocalDate postponeTo, ITimingContextProvider timingContextProvider)
    {
        var keyword = schedule.Keyword;
        var planedFor = schedule.Date;

        var pt = new PlanTasks()
        {
            Id = PlanTasks.ToBaseID(Uid.NewGuid()),
            SubjectId = jet.SubjectId,
            From = postponeTo.Date,
            To = postponeTo.DayEndDate(),
        };

        uow.DoE.AddEntity(pt);

        var ti = await timingContextProvider.Get();

        var ptes = new PlanTasksEditStrategy(pt, systemClock, ti, checktoday: true);
        ptes.DataObject.PostponedFrom = jet.Id;

        // The note "verschoben vom dd.MM.yyyy" records the originally planned date, and
        // PostponedToHelper.GetDateFromNote reads it back.
        ptes.DataObject.CreateTask(
            standardTaskId: schedule.PlanedTask.Definition.StandardTaskId,
            keyword: keyword,
            interval: $"am {postponeTo.ToDateTime():dd.MM.yyyy}",
            note: PostponedToHelper.GetPlanTasksNoteForPostponedToDate(planedFor),
            dataCollection: schedule.PlanedTask.Definition.DataCollection);

        ptes.ApplyChanges();

        jet.PostponedPlanTasks.Add(pt.Id);

        return pt;
    }
}
