using System;
using System.Globalization;

using Telbezo.Data;

namespace Telbezo.Module.Fensavio
{
    /// <summary>
    /// Two-way WPF converter between a LocalDate and the DateTime? a DatePicker or a formatted
    /// text binds to; null stays null.
    /// </summary>
    public class LocalDateToDateTimeConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as LocalDate).ToDateTimeEx();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as DateTime?).ToLocalDateEx();
        }
    }
}
