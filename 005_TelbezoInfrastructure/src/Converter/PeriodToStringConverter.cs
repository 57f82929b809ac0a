/*
 * Multi-binding converter that turns a from date and a to date (LocalDate) into display text
 * through DateRange.FormatString, one-way only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Converter
{
    public class PeriodToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string str = null;
            // Exactly two values are required, otherwise null is returned. An entry that is not a
            // LocalDate reaches FormatString as null.
            if (values != null && values.Length == 2)
            {
                LocalDate from = values[0] as LocalDate;
                LocalDate to = values[1] as LocalDate;
                str = Convert(from, to);
            }

            return str;
        }

        [ExcludeFromCodeCoverage]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }

        /// <summary>
        /// Can also be called directly from code with two dates. It passes an empty string as
        /// FormatString's third argument.
        /// </summary>
        public string Convert(LocalDate from, LocalDate to)
        {
            return DateRange.FormatString(from, to, "");
        }
    }
}
