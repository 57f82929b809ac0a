/*
 * Multi-binding converter that returns the first value minus the second, so 10.0 and 2.5 give 7.5.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter
{
    public class SubtractConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed doubles. Any other type (even int), or fewer than two
            // values, yields null, and extra values are ignored.
            if (values.Length >= 2)
            {
                object value = values[0];
                if (value is double)
                {
                    double a = (double)value;

                    value = values[1];
                    if (value is double)
                    {
                        double b = (double)value;

                        return a - b;
                    }
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }
    }
}
