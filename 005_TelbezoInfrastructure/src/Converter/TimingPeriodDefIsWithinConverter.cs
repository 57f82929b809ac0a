/*
 * Multi-binding converter that decides whether one time or timing period lies within another, each
 * given as a TimingPeriodDef or a TimeSpan offset from midnight. Convert picks one of three
 * IsWithin overloads by the types of the first two values. Each overload turns its inputs into
 * DateRange windows on the same reference day, widened by RelaxMinutes, and defers the test to
 * DateRange.IsWithin. Empty periods, zero offsets and unsupported type pairs return
 * ValueIfPeriodIsEmpty.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Common.Interval;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Converter
{
    public class TimingPeriodDefIsWithinConverter : IMultiValueConverter
    {
        /// <summary>
        /// Tolerance in minutes added around each time. It defaults to 0, so plain times become
        /// zero-length windows.
        /// </summary>
        public int RelaxMinutes { get; set; }

        public bool ValueIfPeriodIsEmpty { get; set; } = true;

        /// <summary>
        /// Captured once when the type is first used and reused as the base day for every
        /// comparison.
        /// </summary>
        static DateTime RefZero = DateTime.Today;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length > 1)
            {
                object first = values[0];
                object second = values[1];

                TimingPeriodDef d1 = first as TimingPeriodDef;
                if (d1 != null)
                {
                    TimingPeriodDef d2 = second as TimingPeriodDef;
                    if (d2 != null)
                    {
                        return IsWithin(d1, d2);
                    }
                    // For a period and a time, the test is whether the time falls inside the
                    // widened period.
                    if (second is TimeSpan t1)
                        return IsWithin(d1, t1);
                }
                else
                {
                    if (first is TimeSpan t2)
                    {
                        if (second is TimeSpan timeSpan)
                            return IsWithin(t2, timeSpan);
                        TimingPeriodDef d2 = second as TimingPeriodDef;
                        if (d2 != null)
                        {
                            // A time followed by a period is swapped, so the test is still whether
                            // the time falls inside the period.
                            return IsWithin(d2, t2);
                        }
                    }
                }

                // Reached for null values or for type pairs not handled above. Fewer than two
                // values give false instead.
                return ValueIfPeriodIsEmpty;
            }

            return false;
        }

        private bool IsWithin(TimeSpan d1, TimeSpan d2)
        {
            if (d1.Equals(TimeSpan.Zero))
                return ValueIfPeriodIsEmpty;
            if (d2.Equals(TimeSpan.Zero))
                return ValueIfPeriodIsEmpty;

            // Each time t becomes the window that starts at t minus R and lasts 2R. With R = 5,
            // 08:00 gives 07:55 to 08:05 and 08:03 gives 07:58 to 08:08.
            DateRange dr1 = new DateRange(RefZero.Add(d1).AddMinutes(-RelaxMinutes), TimeSpan.FromMinutes(2 * RelaxMinutes));
            DateRange dr2 = new DateRange(RefZero.Add(d2).AddMinutes(-RelaxMinutes), TimeSpan.FromMinutes(2 * RelaxMinutes));

            return dr1.IsWithin(dr2, DateRange.IsWithinMode.EndInclusive);
        }

        private bool IsWithin(TimingPeriodDef d1, TimingPeriodDef d2)
        {
            if (d1.Equals(TimingPeriodDef.Empty))
                return ValueIfPeriodIsEmpty;
            if (d2.Equals(TimingPeriodDef.Empty))
                return ValueIfPeriodIsEmpty;

            // Two periods of zero span get windows only R long, each starting R before its start.
            // With R = 5, a start at 09:00 covers 08:55 to 09:00.
            if (d1.Span == TimeSpan.Zero && d2.Span == TimeSpan.Zero)
            {
                DateRange dr1 = new DateRange(RefZero.Add(d1.SpanToStart).AddMinutes(-RelaxMinutes), TimeSpan.FromMinutes(RelaxMinutes));
                DateRange dr2 = new DateRange(RefZero.Add(d2.SpanToStart).AddMinutes(-RelaxMinutes), TimeSpan.FromMinutes(RelaxMinutes));

                return dr1.IsWithin(dr2, DateRange.IsWithinMode.EndInclusive);
            }
            else
            {
                // Otherwise each window starts R before SpanToStart and lasts Span plus 2R. For
                // example, 08:00 for 1 hour with R = 5 covers 07:55 to 09:05.
                DateRange dr1 = new DateRange(RefZero.Add(d1.SpanToStart).AddMinutes(-RelaxMinutes), d1.Span + 2 * TimeSpan.FromMinutes(RelaxMinutes));
                DateRange dr2 = new DateRange(RefZero.Add(d2.SpanToStart).AddMinutes(-RelaxMinutes), d2.Span + 2 * TimeSpan.FromMinutes(RelaxMinutes));

                return dr1.IsWithin(dr2, DateRange.IsWithinMode.EndInclusive);
            }
        }

        private bool IsWithin(TimingPeriodDef d, TimeSpan t)
        {
            if (d.Equals(TimingPeriodDef.Empty))
                return ValueIfPeriodIsEmpty;
            // A zero time is treated as empty, so midnight itself is never tested.
            if (t == TimeSpan.Zero)
                return ValueIfPeriodIsEmpty;

            if (d.Span == TimeSpan.Zero)
            {
                DateRange dr = new DateRange(RefZero.Add(d.SpanToStart).AddMinutes(-RelaxMinutes), TimeSpan.FromMinutes(2 * RelaxMinutes));

                return dr.IsWithin(RefZero.Add(t));
            }
            else
            {
                DateRange dr = new DateRange(RefZero.Add(d.SpanToStart).AddMinutes(-RelaxMinutes), d.Span + 2 * TimeSpan.FromMinutes(RelaxMinutes));

                return dr.IsWithin(RefZero.Add(t));
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }
    }
}
