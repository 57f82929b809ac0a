/*
 * Lazily turns a plan task's schedule into signing schedules for a window. A specific-date task
 * gives one schedule spanning the window when from is not after to. Intra-day and day-based tasks
 * give one schedule per pair from GetSchedule. Any other interval type gives none.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Data.Care.Signing
{
	public static class ScheduleForPlanTaskExtensions
	{
		public static IEnumerable<SigningSchedule> GetSchedules(this ScheduleForPlanTask scheduleForPlanTask, LocalDate from, LocalDate to)
		{
			switch (scheduleForPlanTask.IntervalType)
			{
				case Common.Interval.IntervalType.SpecificDate:
					if (from <= to)
					{
						yield return SigningSchedule.Create(scheduleForPlanTask.Task, from, to);
					}
					break;

				case Common.Interval.IntervalType.IntraDate:
				case Common.Interval.IntervalType.DayBased:
					var schedule = scheduleForPlanTask.GetSchedule(from, to);
					if (scheduleForPlanTask.IntervalType == Common.Interval.IntervalType.IntraDate && scheduleForPlanTask.Task.IsPostponed)
					{
						foreach (var s in schedule.Select(x => SigningSchedule.Create(scheduleForPlanTask.Task, x.Item1, x.Item2)))
						{
							yield return s;
						}
					}
					else
					{
						foreach (var s in schedule.Select(x => SigningSchedule.Create(scheduleForPlanTask.Task, x.Item1, x.Item2)))
						{
							yield return s;
						}
					}
					break;

				default:
					break;
			}
		}
	}
}
