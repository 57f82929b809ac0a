/*
 * Ends or reopens a plan reason together with the task entries of all its plan tasks. Edits are
 * made only on objects loaded through the supplied unit of work, and none are committed here, so
 * the caller decides when to save.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Edit;
using Telbezo.Data.DM;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Module.Care;

public class PlanRemoveStrategy
{
    private IUnitOfWork _uow;
    private ISystemClock _systemClock;

    public PlanRemoveStrategy(IUnitOfWork uow, ISystemClock systemClock)
    {
        _uow = uow;
        _systemClock = systemClock;
    }

    /// <summary>
    /// Ending uses the end of yesterday, so entries still open are closed as of the day before
    /// today.
    /// </summary>
    public Task<bool> Remove(Uid planReasonId)
    {
        LocalDate to1 = LocalDate.Yesterday.DayEndDate();

        return SetDate(planReasonId, to1);
    }

    public Task<bool> Reactivate(Uid planReasonId)
    {
        return SetDate(planReasonId, null);
    }

    /// <summary>
    /// A null date reopens the plan and its tasks, and a non-null date ends them. The method
    /// returns true whether or not the plan is found.
    /// </summary>
    private async Task<bool> SetDate(Uid planReasonId, LocalDate date)
    {
        bool result = true;

        PlanReason plan = await _uow.DoE.GetDataObjectRepository<PlanReason>().GetDataObjectById(planReasonId);
        if (plan != null)
        {
            foreach (Uid taskId in plan.Tasks)
            {
                PlanTasks task = await _uow.DoE.GetDataObjectRepository<PlanTasks>().GetDataObjectById(taskId);
                if (task != null)
                {
                    PlanTasksEditStrategy taskStrategy = new PlanTasksEditStrategy(task, _systemClock, Common.Interval.TimingContext.Default);
                    
                    foreach (var entry in taskStrategy.DataObject.Tasks)
                    {
                        // When ending, only open entries get the date; entries that already have
                        // an end keep it.
                        if (date != null && entry.To == null)
                        {
                            entry.To = date;
                        }
                        else if (date == null && entry.To != null && entry.To >= LocalDate.Yesterday)
                        {
                            entry.To = null;
                        }
                    }

                    // The task end becomes the later of date and From.Dec(). On reopening, date is
                    // null, so the end becomes LocalDate.MaxDate rather than null.
                    taskStrategy.DataObject.To = LocalDate.Max(date ?? LocalDate.MaxDate, taskStrategy.DataObject.From?.Dec() ?? LocalDate.MinDate);

                    // Hands the modified task back through the edit strategy; the change takes
                    // effect only when the caller commits the unit of work.
                    taskStrategy.ApplyChanges();
                }
            }

            LocalDate to1 = new LocalDate(LocalDate.Max(date ?? LocalDate.MaxDate, plan.From?.Dec() ?? LocalDate.MinDate));

            // When ending, the plan end only moves earlier; an already earlier end is kept.
            if (date == null || plan.To == null || plan.To > to1)
                plan.To = to1;

            result = true;
        }

        return result;
    }
}
