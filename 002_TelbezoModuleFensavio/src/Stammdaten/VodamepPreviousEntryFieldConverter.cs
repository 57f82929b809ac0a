/*
 * WPF value converter that turns a VodamepPreviousEntryField into its display label; only Plz has
 * a label, and every other value or non-field input gives an empty string. Converting back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data.Fensavio;

namespace Telbezo.Module.Fensavio.Stammdaten;

public class VodamepPreviousEntryFieldConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is VodamepPreviousEntryField field) return Convert(field);
        return string.Empty;
    }

    public static string Convert(VodamepPreviousEntryField value)
    {
        return value switch
        {
            VodamepPreviousEntryField.Plz => "Plz",
            _ => string.Empty
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
