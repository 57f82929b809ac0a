/*
 * One-way WPF converter that renders a string dictionary as text through
 * DataCollection2StringFormater. Any other input, including null, converts to null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Module.Care
{
    public class DataCollection2TextConverter : IValueConverter
    {
        readonly DataCollection2StringFormater _formater = new DataCollection2StringFormater();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = null;
            var dataCollection = value as IDictionary<string, string>;

            if (dataCollection != null)
            {
                result = _formater.Resolve(dataCollection);
            }

            return result;
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting text back into a dictionary is not supported, so bindings using this
            // converter must stay one-way.
            throw new NotImplementedException("ConvertBack");
        }
    }
}
