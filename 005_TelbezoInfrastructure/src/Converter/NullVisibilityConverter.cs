/*
 * Same mapping as NullBooleanConverter, but to Visibility. By default, null or an empty string
 * gives Collapsed and anything else gives Visible, so an element hides while its bound value is
 * missing. Either outcome can be changed, for example to Hidden, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class NullVisibilityConverter : IValueConverter
    {
        public NullVisibilityConverter()
        {
            NullTreatment = Visibility.Collapsed;
            NonNullTreatment = Visibility.Visible;
            StringEmptyIsNull = true;
        }

        public Visibility NullTreatment { get; set; }

        public Visibility NonNullTreatment { get; set; }

        public bool StringEmptyIsNull { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an empty string counts as null here, so " " still gives NonNullTreatment.
            if (value is string && StringEmptyIsNull)
            {
                return String.IsNullOrEmpty((string)value) ? NullTreatment : NonNullTreatment;
            }

            return value == null ? NullTreatment : NonNullTreatment;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }
    }
}
