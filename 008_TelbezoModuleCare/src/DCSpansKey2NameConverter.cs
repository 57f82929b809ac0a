/*
 * One-way WPF converter that turns a non-empty string key into a name through
 * DCSpansHelper.ConvertKey2Name; any other value, including null or an empty string, is returned
 * unchanged. Converting back throws NotSupportedException.
 */
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Module.Care
{
    public class DCSpansKey2NameConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string s && !string.IsNullOrEmpty(s))
            {
                return DCSpansHelper.ConvertKey2Name(s);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion Implementation of IValueConverter
    }
}
