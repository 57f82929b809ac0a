/*
 * Builds a display-ready view of a care-plan task from a PTask. It copies the task's identity,
 * keyword, interval, sort order and own From/To values. It merges the definition note with
 * formatted data-collection text, and splits the timing into lines. The definition period is shown
 * only for bounds within 30 days of today, as read from the injected clock.
 */
using System;
using System.Linq;
using System.Text;
using Telbezo.Common;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes
{
    public class PlanTaskScope
    {
        private readonly ISystemClock _systemClock;

        public PlanTaskScope(ISystemClock systemClock)
        {
            _systemClock = systemClock;
        }

        public PlanTaskScope(ISystemClock systemClock, PTask task)
        {
            _systemClock = systemClock;

            this.Keyword = task.Definition.Keyword;
            this.Interval = task.Interval;

            // The note is the definition note, then the formatted data collection, each on its own
            // line. The trailing newline is trimmed, and the note is empty when both parts are
            // absent.
            StringBuilder noteBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(task.Definition.Note))
            {
                noteBuilder.AppendLine(task.Definition.Note);
            }

            if (task.Definition.DataCollection != null && task.Definition.DataCollection.Any())
            {
                var treeFormater = new DataCollection2StringFormater();
                noteBuilder.AppendLine(treeFormater.Resolve(task.Definition.DataCollection));
            }

            this.Note = noteBuilder.ToString().TrimEnd();
            // A timing of "08:00;12:00" becomes two lines, and a null timing becomes an empty
            // string.
            this.Timing = task.Timing?.Replace(";", Environment.NewLine) ?? string.Empty;
            this.From = task.From;
            this.To = task.To;

            LocalDate? ldFrom = task.Definition.From;
            LocalDate? ldTo = task.Definition.To;

            // A bound more than 30 days from today, in either direction, is dropped before
            // formatting. A From 31 days back is dropped, while one 30 days back is kept.
            if (ldFrom != null)
            {
                if (Math.Abs(_systemClock.LdToday().Subtract(ldFrom.Date).TotalDays) > 30)
                {
                    ldFrom = null;
                }
            }

            if (ldTo != null)
            {
                if (Math.Abs(_systemClock.LdToday().Subtract(ldTo.Date).TotalDays) > 30)
                {
                    ldTo = null;
                }
            }

            this.Period = DateRange.FormatString(ldFrom, ldTo);
            this.Sort = task.Definition.Sort;
            this.Id = task.Id;
        }

        public Uid Id { get; private set; }
        public string Keyword { get; private set; }
        public string Interval { get; set; }
        public string Timing { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// A null Note compares as false. The flag becomes true from 101 characters on.
        /// </summary>
        public bool HasLongNote => Note?.Length > 100;

        public int Sort { get; set; }
        public string Period { get; private set; }
        public LocalDate? From { get; set; }
        public LocalDate? To { get; set; }
        public LocalDate? From_Def { get; private set; }
        public LocalDate? To_Def { get; private set; }
        public LocalDate? Next { get; set; }
    }
}
