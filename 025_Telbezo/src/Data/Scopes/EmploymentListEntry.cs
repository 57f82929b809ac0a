/*
 * Turns employments into display rows with the period text, the length text and the weekly hours,
 * ordered by start date. Create works on clones of each employment that has a start date and caps
 * its end date. It can insert "- ohne -" rows for gaps between consecutive employments and append
 * a non-deletable "neuer Eintrag" placeholder. GetDuration gives the length text for both real and
 * gap rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Adm;

namespace Telbezo.Data.Scopes
{
    public class EmploymentListEntry
    {
        private EmploymentListEntry(string notePeriod, string noteDuration, string noteRate, Employment employment, bool canDelete = true)
        {
            NotePeriod = notePeriod;
            NoteDuration = noteDuration;
            NoteRate = noteRate;
            Employment = employment;
            CanDelete = canDelete;
        }

        public string NotePeriod { get; private set; }
        public string NoteDuration { get; private set; }
        public string NoteRate { get; private set; }
        public bool CanDelete { get; private set; }
        public Employment Employment { get; private set; }

        public static EmploymentListEntry[] Create(
            IEnumerable<Employment> employments,
            bool fillSpace,
            bool createNewEntry)
        {
            var entries = new List<EmploymentListEntry>();

            // Employments without a start date are dropped. Null or empty input yields only the
            // optional placeholder row.
            if (employments != null && employments.Any()) {
                var orderedEmployment =
                    from emp in employments
                    where emp.From != null
                    orderby emp.From
                    select emp.Clone();

                foreach (Employment employment in orderedEmployment) {
                    if (employment.To > LocalDate.MaxValue) {
                        employment.To = LocalDate.MaxValue;
                    }

                    var period   = DateRange.FormatString(employment.From, employment.To);
                    var duration = GetDuration(employment.From, employment.To);
                    var rate     = $"{employment.HoursPerWorkweek} Std.";
                    entries.Add(new EmploymentListEntry(period, duration, rate, employment));

                    // The row just added is compared with the one before it. A gap row is inserted
                    // before the current row, and the next row is appended at the end, so
                    // entries[index - 1] is always the previous real employment.
                    var index = entries.Count - 1;

                    if (index > 0) {
                        var prev = entries[index - 1].Employment;
                        var curr = entries[index].Employment;

                        // Example: a previous end of 31 March and a next start of 10 April give a
                        // gap row from 1 to 9 April. A one-day gap or an overlap gives to <= from,
                        // so no gap row is added.
                        if (prev.To?.Date.AddDays(1) != curr.From.Date && fillSpace) {
                            var from = (prev.To ?? LocalDate.MaxValue).Inc();
                            var to   = curr.From.Dec();

                            if (to > from) {
                                // Gap rows carry a new empty Employment and are inserted in front
                                // of the current row, which keeps the list in date order.
                                entries.Insert(index, new EmploymentListEntry(DateRange.FormatString(from, to), GetDuration(from, to), "- ohne -", new Employment()));
                            }
                        }
                    }
                }
            }

            if (createNewEntry) {
                // The placeholder is the only row created with CanDelete false.
                entries.Add(new EmploymentListEntry("neuer Eintrag", "", "", new Employment(), false));
            }

            return entries.ToArray();
        }

        /// <summary>
        /// Counts days inclusively, with the end capped at today, and picks the unit by size. 1 to
        /// 31 January gives "31 T.". 200 days gives round(200/365.25*12) = round(6.57) = "7 M.".
        /// 730 days gives 1.998, shown as "2 J.". A start date after today gives days &lt; 1 and
        /// returns an empty text.
        /// </summary>
        public static string GetDuration(LocalDate f, LocalDate t)
        {
            t = LocalDate.Min(t, LocalDate.Today);

            var days = (int)(t.Date - f.Date).TotalDays + 1;

            if (days < 1) return string.Empty;
            if (days == 1) return "1 Tag";
            if (days < 60) return $"{days} T.";
            if (days < 500) return $"{Math.Round((days / 365.25) * 12)} M.";

            return $"{days / 365.25:0.#} J.";
        }
    }
}
