using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Converter;

/// <summary>
/// true gives false and back; a value that is no bool gives true.
/// </summary>
public class InverseBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
}
