/*
 * Clamps, rounds and steps DateTime values within the range from MinDate to MaxDate, and derives
 * day, month and week boundaries from them. Period ends are one minute before the next period
 * starts, because Dec subtracts exactly one minute. Dec and Inc stop at the range limits rather
 * than leaving the range.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Telbezo.Common
{
    public static class DateTimeHelper
    {
        public static readonly DateTime MaxDate = new DateTime(2077, 12, 31, 23, 59, 0);
        public static readonly DateTime MinDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// Takes the local clock reading and only labels it Utc; the ticks are not converted.
        /// </summary>
        public static readonly Func<DateTime> DefaultNowFn = () => new DateTime(DateTime.Now.Ticks, DateTimeKind.Utc);

        /// <summary>
        /// Out-of-range dates return the limit. Otherwise ticks are truncated down to a multiple of
        /// roundTicks, e.g. 12:30:45.7 with TicksPerSecond becomes 12:30:45. roundTicks must not be
        /// zero, and the result has Unspecified kind.
        /// </summary>
        public static DateTime Clip(this DateTime date, long roundTicks)
        {
            if (date < MinDate) return MinDate;
            if (date > MaxDate) return MaxDate;

            return new DateTime(date.Ticks - date.Ticks % roundTicks);
        }

        public static DateTime Clip(this DateTime date)
        {
            return date.Clip(TimeSpan.TicksPerSecond);
        }

        static readonly TimeSpan MinSpan = new TimeSpan(0, 1, 0);

        public static DateTime Dec(this DateTime date)
        {
            if (date <= MinDate) return MinDate;

            return date.Add(-MinSpan);
        }

        public static DateTime Inc(this DateTime date)
        {
            if (date >= MaxDate) return MaxDate;

            return date.Add(MinSpan);
        }

        // Entire Day

        public static DateTime DayStartDate(this DateTime date)
        {
            return date.Date;
        }

        public static DateTime DayEndDate(this DateTime date)
        {
            // Example: any time on 5 March gives 5 March 23:59.
            return date.Date.Dec().AddDays(1);
        }


        // Entire Month

        public static DateTime FirstDateInMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime LastDateInMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1).AddMonths(1).Dec();
        }

        /// <summary>
        /// diff is how many days back the week start lies, e.g. a Sunday with a Monday start gives
        /// -1, wrapped to 6.
        /// </summary>
        public static DateTime FirstDateOfWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            var diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0) diff += 7;
            return dt.Date.AddDays(-1 * diff).Date;
        }

        public static DateTime LastDateOfWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            var first = dt.FirstDateOfWeek(startOfWeek);

            if (first.DayOfWeek != startOfWeek)
            {
                first = first.AddDays(-1).FirstDateOfWeek(startOfWeek);
            }

            // Example: Wednesday 4 March 2020 with a Monday start gives Monday 2 March, plus seven
            // days, minus one minute, which is Sunday 8 March 23:59.
            return first.AddDays(7).Dec();
        }

        /// <summary>
        /// Null entries are skipped. With no values, Min returns MaxDate and Max returns MinDate,
        /// so these limits also bound the result.
        /// </summary>
        public static DateTime Min(params DateTime?[] dates)
        {
            var retval = MaxDate;

            foreach (var x in dates.Where(x => x.HasValue))
            {
                if (x.Value < retval) retval = x.Value;
            }

            return retval;
        }

        public static DateTime Max(params DateTime?[] dates)
        {
            var retval = MinDate;

            foreach (var x in dates.Where(x => x.HasValue))
            {
                if (x.Value > retval) retval = x.Value;
            }

            return retval;
        }

        public static DateTime MinMax(DateTime date, DateTime min, DateTime max)
        {
            if (date < min)
                return min;

            if (date > max)
                return max;

            return date;
        }

        /// <summary>
        /// The formats are tried in order and the first match wins, so an eight-digit string valid
        /// in both forms is read as yyyyMMdd. On failure, date is reset to default.
        /// </summary>
        public static bool Parse(string value, out DateTime date)
        {
            var ret = false;
            var formats = new string[] { "yyyy-MM-dd", "yyyyMMdd", "dd.MM.yyyy", "ddMMyyyy", "dd-MM-yyyy" };
            var formatCount = formats.Length;
            var i = 0;

            while (!ret && i < formatCount)
            {
                ret = DateTime.TryParseExact(value, formats[i], CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                if (ret)
                {
                    return true;
                }

                i++;
            }

            date = default(DateTime);

            return ret;
        }
    }
}
