/*
 * Checks for a single group first, then for a sequence of groups, whose localized names are joined
 * with a comma and a space. Two groups give "name1, name2", and an empty sequence gives an empty
 * string. Anything else, null included, is returned unchanged. ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Telbezo.Data.Fensavio;

namespace Telbezo.Module.Fensavio
{
    /// <summary>
    /// One-way WPF converter that shows a single VALMETRA diagnosis group, or a list of them, as
    /// localized text.
    /// </summary>
    public class ValmetraDiagnosisGroupToTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ValmetraDiagnosisGroup)
            {
                var d = (ValmetraDiagnosisGroup)value;
                return FensavioLocalization.Convert(d);
            }
            if (value is IEnumerable<ValmetraDiagnosisGroup> list)
            {
                return string.Join(", ", list.Select(x => FensavioLocalization.Convert(x)));
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
