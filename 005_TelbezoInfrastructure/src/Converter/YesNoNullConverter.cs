/*
 * Maps a bound value to a nullable bool for each binding, where the converter parameter says
 * whether that binding stands for yes (true) or no (false).
 */
using System;
using System.Windows.Data;
using Telbezo.Common;

namespace Telbezo.Infrastructure.Converter
{
    [ValueConversion(typeof(object), typeof(bool?))]
    public class YesNoNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            bool isYes = IsYes(parameter);

            bool? val;
            try
            {
                val = System.Convert.ToBoolean(value);
            }
            catch
            {
                // ignore
                val = null;
            }

            // With a true parameter the value comes back as is, and with a false parameter it is
            // negated. So a value of true gives true for the yes binding and false for the no
            // binding. Values that Convert.ToBoolean rejects, such as the string "yes", give null.
            return isYes ? val : val == null ? val : !val;
        }

        /// <summary>
        /// Only a true input writes back, and it writes the parameter's meaning. False or null
        /// gives null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isYes = IsYes(parameter);
            bool? hasValue = value as bool?;
            if (hasValue == true)
                return isYes;
            return null;
        }

        /// <summary>
        /// A bool parameter is used directly, and a string goes through bool.TryParse, which logs a
        /// warning and returns false when parsing fails. Anything else goes through
        /// Convert.ToBoolean, with false if that throws.
        /// </summary>
        private bool IsYes(object parameter)
        {
            if (parameter is bool)
            {
                return (bool)parameter;
            }
            if (parameter is string)
            {
                if (!bool.TryParse((string)parameter, out var result))
                {
                    string message = $"YesNoNullConverter.IsYes Failed for {parameter}";
                    this.Log().Warn(message);
                }

                return result;
            }

            try
            {
                return System.Convert.ToBoolean(parameter);
            }
            catch
            {
                // ignore
            }

            return false;
        }
    }
}
