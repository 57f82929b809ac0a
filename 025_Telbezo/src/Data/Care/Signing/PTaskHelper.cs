/*
 * Expands versioned plan tasks into PTask objects for a date window. Each task whose interval is
 * group-like is split into one task per version of its group, and each carries that version's
 * interval and timing for the days it was in force. GetGroupIntervalWithPeriod supplies one group
 * entry per change date. ResolvePTasks walks those entries from the latest back to the window
 * start. The result is ordered by definition keyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.DataObject.Versionable;
using Telbezo.Data.DataObject.Store;
namespace Telbezo.Data.Care.Signing
{
	public class PTaskHelper
	{

		public static IEnumerable<PTask> ResolvePTasks(IEnumerable<IVersionable<PlanTasks>> pts, IVersionable<PlanTasksGroups> ptg, LocalDate from, LocalDate to)
		{
			var el = pts.Select(x => new PTaskBuilder(x)).SelectMany(x => x.GetPlanTasks(from, to)).ToList();

			List<PTask> planTasksLikeGroup = el.Where(x => IntervalIncrementorHelper.IsLikeGroupInterval(x.Interval)).ToList();
			if (planTasksLikeGroup.Count > 0)
			{
				foreach (PTask groupTask in planTasksLikeGroup)
				{
					IntervalIncrementorLikeGroup incrementor = groupTask.CreateIntervalIncrementor() as IntervalIncrementorLikeGroup;
					// Without group data, group-like tasks stay in the list unsplit.
					if (ptg != null)
					{
						el.Remove(groupTask);
						LocalDate iFrom = LocalDate.Max(from, groupTask.From);
						LocalDate iTo = LocalDate.Min(to, groupTask.To);
						SortedList<LocalDate, PlanTasksGroupsEntry> intervalGroups = GetGroupIntervalWithPeriod(ptg, incrementor.Group, iFrom, iTo);

						LocalDate addedIntervalGroupTo = iTo;
						// Continues past any salt already given to this Id, starting from 0. With
						// two versions, the latest segment gets 1 and the earlier one gets 2.
						int intervalGroupSalt = el.Where(x => x.Id == groupTask.Id).Select(x => x.IntervalGroupSalt).DefaultIfEmpty(0).Max();
						// Walking backwards lets each segment end just before the next later
						// change. Example: a window of days 1 to 30 with changes on days 1 and 10
						// gives segments 10 to 30 and 1 to 9, then stops.
						foreach (KeyValuePair<LocalDate, PlanTasksGroupsEntry> intervalGroup in intervalGroups.Reverse())
						{
							if (intervalGroup.Value != null)
							{
								LocalDate addedIntervalGroupFrom = LocalDate.Max(intervalGroup.Key.DayStartDate(), iFrom);
								IIntervalIncrementor incrementorGroup = IntervalIncrementorHelper.Create(intervalGroup.Value.Interval, intervalGroup.Value.From, null);
								if (incrementorGroup.IsStartDateSpecific)
								{
									// A start-specific interval is snapped to its first
									// occurrence, searching from the day before. A null result
									// skips the segment.
									addedIntervalGroupFrom = incrementorGroup.First(addedIntervalGroupFrom.AddDays(-1), addedIntervalGroupFrom, addedIntervalGroupTo);
								}
								if (addedIntervalGroupFrom != null)
								{
									PTask newTask = new PTask(groupTask, intervalGroup.Value, addedIntervalGroupFrom, addedIntervalGroupTo, ++intervalGroupSalt);
									// Drops segments whose cropped window has no length.
									if (newTask.From < newTask.To)
									{
										el.Add(newTask);
									}
								}
							}
							addedIntervalGroupTo = intervalGroup.Key.DayStartDate().Dec();
							if (addedIntervalGroupTo <= iFrom)
							{
								break;
							}
						}
					}
				}
			}

			return el.OrderBy(x => x.Definition.Keyword);
		}

		private static SortedList<LocalDate, PlanTasksGroupsEntry> GetGroupIntervalWithPeriod(IVersionable<PlanTasksGroups> ptg, string groupName, LocalDate from, LocalDate to)
		{
			SortedList<LocalDate, PlanTasksGroupsEntry> result = new();
			List<LocalDate> changes;
			// If the groups are not valid beyond the window start, only the start is looked up.
			// Otherwise each overlapping change is keyed by its day end, and the window start is
			// added so that the first segment is covered.
			if (ptg.GetValidUntil() > from)
			{
				changes = ptg.GetAvailableDates(from).Where(x => x.IsWithin(from, to, DateRange.IsWithinMode.Overlapping)).Select(x => x.Date.DayEndDate()).Distinct().OrderBy(x => x).ToList();
				if (!changes.Contains(from.DayEndDate()))
				{
					changes.Insert(0, from.DayEndDate());
				}
			}
			else
			{
				changes = new List<LocalDate>() { from };
			}
			foreach (var change in changes)
			{
				// The entry is cloned so the defaults below leave the stored version untouched.
				// Versions without this group add no key.
				PlanTasksGroupsEntry entry = ptg.GetReadOnlyDataObject(change)?.Groups.FirstOrDefault(x => x.Name == groupName)?.Clone();
				if (entry != null)
				{
					if (entry.From == null)
					{
						if (ptg is ISubjectText sc)
						{
							entry.From = sc.Created;
						}
					}
					if (string.IsNullOrEmpty(entry.Interval))
					{
						entry.Interval = "bei Bedarf";
					}
					result.Add(change, entry);
				}
			}
			return result;
		}
	}
}
