/*
 * Multi-binding converter that gives the width of one day column: the total width divided by the
 * day count, clamped between MinWidth and MaxWidth.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Telbezo.Module.Care.Engagements
{
    public class NumberOfDays2WidthConverter : IMultiValueConverter
    {
        public double MinWidth { get; set; } = 0;
        public double MaxWidth { get; set; } = double.MaxValue;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With any value count other than two, the first value passes through unchanged.
            if (values.Length != 2) return values.FirstOrDefault();

            double width = values[0] is double w ? w : 0;
            // A missing or non-int day count falls back to 3, and a non-double width counts as 0.
            int days = values[1] is int d ? d : 3;

            // A day count of zero avoids division by zero.
            if (days == 0) return MinWidth;
            
            // A width of 900 over 7 days gives about 128.6. With MinWidth set to 150, the result
            // is 150.
            return Math.Min(Math.Max(width / days, MinWidth), MaxWidth);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter is one-way only.
            throw new NotSupportedException("ConvertBack");
        }
    }
}
