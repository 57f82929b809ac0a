/*
 * Shows a double number of hours as hh:mm text, one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter
{
    public class NumericToTimeValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                double d = (double)value;
                // 1.5 becomes "01:30", and zero or a negative number gives an empty string. The hh
                // format prints only the hours part, so 25.5 also shows "01:30". Values that are
                // not boxed doubles, even ints, pass through unchanged.
                if (d > 0)
                    return TimeSpan.FromHours(d).ToString(@"hh\:mm");
                return string.Empty;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
