/*
 * Two-way converter between a TimeSpan and hh:mm text. When converting back it also accepts
 * shorthand without a colon and caps the result at 24 hours.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter
{
    public class TimeSpanTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan)
            {
                // Only the hours part is printed, so one day and two hours shows as "02:00".
                // Values that are not TimeSpans pass through.
                return ((TimeSpan)value).ToString(@"hh\:mm");
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string str)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }

                TimeSpan ts;

                // Shorthand without a colon: one or two characters are read as whole hours ("8" is
                // 08:00), three as h:mm ("830" is 08:30) and four as hh:mm ("1245" is 12:45).
                if (!str.Contains(':'))
                {
                    if (str.Length < 3 && TimeSpan.TryParse(str + ":00", out ts))
                    {
                        return Check(ts);
                    }

                    if (str.Length == 3)
                    {
                        if (TimeSpan.TryParse($"{str[0]}:{str[1]}{str[2]}", out ts))
                        {
                            return Check(ts);
                        }
                    }
                    else if (str.Length == 4)
                    {
                        if (TimeSpan.TryParse($"{str[0]}{str[1]}:{str[2]}{str[3]}", out ts))
                        {
                            return Check(ts);
                        }
                    }
                }

                // Everything else, including shorthand that failed to parse, goes to
                // TimeSpan.TryParse as typed. There a bare number such as "30" means days, which
                // Check then rejects.
                if (TimeSpan.TryParse(str, out ts))
                {
                    return Check(ts);
                }
            }

            return null;
        }

        /// <summary>
        /// Allows up to 24 total hours, and larger spans return null as if they could not be
        /// parsed.
        /// </summary>
        private TimeSpan? Check(TimeSpan ts)
        {
            if (ts.TotalHours <= 24)
                return ts;

            return null;
        }
    }
}
