/*
 * One-way binding converter that maps a value to NullTreatment or NonNullTreatment depending on
 * whether it is null. Empty strings count as null by default, and ConvertBack is not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter
{
    [ValueConversion(typeof(object), typeof(bool))]
    public class NullBooleanConverter : IValueConverter
    {
        public NullBooleanConverter()
        {
            NullTreatment = false;
            NonNullTreatment = true;
            StringEmptyIsNull = true;
        }

        public bool NullTreatment { get; set; }

        public bool NonNullTreatment { get; set; }

        public bool StringEmptyIsNull { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With StringEmptyIsNull set, "" gives NullTreatment, but a whitespace string such as
            // " " counts as a value. When the flag is off, strings go only by the null test.
            if (value is string && StringEmptyIsNull)
            {
                return String.IsNullOrEmpty((string)value) ? NullTreatment : NonNullTreatment;
            }

            return value == null ? NullTreatment : NonNullTreatment;
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }
    }
}
