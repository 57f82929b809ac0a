/*
 * One-way WPF converter that turns a CareAllowance value into its localized text via
 * FensavioLocalization.Convert. Any other value passes through unchanged, including null.
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;

using Telbezo.Data.Fensavio;

namespace Telbezo.Module.Fensavio
{
    public class CareAllowanceToTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CareAllowance)
            {
                CareAllowance d = (CareAllowance)value;
                return FensavioLocalization.Convert(d);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
