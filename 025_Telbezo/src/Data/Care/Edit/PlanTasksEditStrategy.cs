/*
 * Edits a PlanTasks through a cloned copy: DOEditStrategy holds the clone, and callers change a
 * PlanTasksEditWrapper built over that clone. ApplyChanges copies the wrapper's note and per-task
 * values into the clone, repairs lost plan dates and recalculates task start dates. It then lets
 * DOEditStrategy write the clone back into the original. The original is read for change detection
 * inside the loop, so that comparison must happen before the final write-back overwrites it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DM;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.Care.Edit;

    public class PlanTasksEditStrategy
    {
        private readonly DOEditStrategy<PlanTasks> _defaultEditStrategy;
        private readonly PlanTasks _origin;
        private readonly ISystemClock _systemClock;
        /// <summary>
        /// Holds 1/1/1, the placeholder date that marks a plan whose From and
        /// To were lost.
        /// </summary>
        private static readonly LocalDate PlaceholderDate = new LocalDate(1, 1, 1);

        /// <summary>
        /// These are captured at construction so that From and To can be restored when the clone
        /// carries the placeholder date.
        /// </summary>
        private readonly LocalDate _rootFrom;
        private readonly LocalDate _rootTo;
        private readonly bool _checktoday = true;

        public PlanTasksEditStrategy(PlanTasks planTasks, ISystemClock systemClock, Common.Interval.TimingContext timingContext, bool checktoday = true)
        {
            _systemClock = systemClock;
            _rootFrom = planTasks.From;
            _rootTo = planTasks.To;
            _checktoday = checktoday;
            _origin = planTasks;
            _defaultEditStrategy = new DOEditStrategy<PlanTasks>(planTasks);
            // When checktoday is false, the wrapper receives null instead of today's date.
            DataObject = new PlanTasksEditWrapper(_defaultEditStrategy.DataObject, _checktoday ? systemClock.LdToday() : null);
        }

        public PlanTasksEditWrapper DataObject { get; private set; }

        public void ApplyChanges()
        {
            var pt = _defaultEditStrategy.DataObject;
            pt.Note = DataObject.Note;
            #region 20170814-PTaskProblem
            if (pt.From == PlaceholderDate && pt.To.Date == PlaceholderDate)
            {
                pt.From = _rootFrom;
                pt.To = _rootTo;
                this.Log().Warn($"20170814PTaskProblem fixed: {pt.Id}");
            }
            #endregion

            foreach (var entry in pt.Tasks)
            {
                var originEntry = _origin.Tasks.FirstOrDefault(x => x.Id == entry.Id);
                // A task missing from the original counts as changed. Timing and To are not
                // compared, so a difference in only those fields never sets changed.
                bool changed = originEntry == null || originEntry.Keyword != entry.Keyword || originEntry.Interval != entry.Interval || originEntry.Note != entry.Note ||
                               originEntry.From != entry.From || originEntry.Group != entry.Group || originEntry.Sort != entry.Sort;

                // Single throws unless the wrapper holds exactly one task for this id.
                var d = DataObject.Tasks.Single(x => x.Definition.Id == entry.Id);
                entry.Keyword = d.Keyword ?? string.Empty;
                entry.Interval = d.Interval ?? string.Empty;
                entry.Timing = d.Timing ?? string.Empty;
                entry.Note = d.Note ?? string.Empty;
                entry.From = d.From;
                entry.To = d.To;
                entry.Group = d.Group ?? string.Empty;
                entry.Sort = d.Sort;

                // The collection is rebuilt in key order and null or empty values are dropped, so
                // a blanked value removes its key.
                var data = d.DataCollection.OrderBy(x => x.Key, new DataCollectionKey.Comparer()).ToArray();
                entry.DataCollection.Clear();
                foreach (var e in data)
                {
                    if (!string.IsNullOrEmpty(e.Value))
                    {
                        entry.DataCollection.Add(e.Key, e.Value);
                    }
                }

                LocalDate now = _systemClock.LdToday();

                // A changed task whose start lies before today moves to the interval's first
                // occurrence from today within From..To, and an open To counts as MaxDate. If
                // Create returns null, From becomes null, and the next block may refill it.
                if (changed && entry.From != null && entry.From < now)
                {
                    var from = IntervalIncrementorHelper.Create(entry.Interval, entry.From, entry.To ?? LocalDate.MaxDate)?.First(now, entry.From, entry.To ?? LocalDate.MaxDate);
                    entry.From = from;
                }

                if (entry.From == null)
                {
                    // 20170817: TaskDefinition.From leer und Interval ist ein specific start Date

                    #region 20170817_a

                    if (!string.IsNullOrEmpty(entry.Interval) && (IntervalIncrementorHelper.Create(entry.Interval, pt.From ?? now, entry.To ?? pt.To??LocalDate.MaxDate)?.IsStartDateSpecific ?? false))
                    {
                        var from = IntervalIncrementorHelper.Create(entry.Interval, pt.From ?? now, entry.To ?? pt.To ?? LocalDate.MaxDate).First(null, now, LocalDate.MaxDate) ?? now;
                        entry.From = from;
                        this.Log().Warn($"20170817_a fixed: {pt.Id}, set Date to {entry.From}");
                    }

                    #endregion
                }
            }
            // This runs last, so the completed clone replaces the original's content.
            _defaultEditStrategy.ApplyChanges();
        }
    }
