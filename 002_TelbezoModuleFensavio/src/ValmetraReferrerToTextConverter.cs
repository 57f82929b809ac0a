using System;
using System.Globalization;

using Telbezo.Data.Fensavio;

namespace Telbezo.Module.Fensavio
{
    /// <summary>
    /// One-way WPF converter that shows an VALMETRA referrer as localized text; values of any other type
    /// pass through unchanged.
    /// </summary>
    public class ValmetraReferrerToTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ValmetraReferrer)
            {
                ValmetraReferrer d = (ValmetraReferrer)value;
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
