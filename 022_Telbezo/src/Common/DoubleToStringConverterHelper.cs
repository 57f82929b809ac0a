/*
 * Parses entered numbers in the current culture, retrying with points turned into commas so that
 * either separator works where the culture uses a comma.
 */
using System;
using System.Globalization;

namespace Telbezo.Common
{
    public static class DoubleToStringConverterHelper
    {
        public static double? String2Double(string value)
        {
            double ret;

            if (!TryString2Double(value, out ret))
                return null;

            return ret;
        }

        /// <summary>
        /// The first pass allows surrounding white space, a leading or trailing sign and a decimal
        /// point, but no group separators. The second pass uses NumberStyles.Number on the comma
        /// form. Example: in a comma-decimal culture "1.5" fails first, then "1,5" parses as 1.5.
        /// Null or unparsable input gives false and 0.
        /// </summary>
        public static bool TryString2Double(string value, out double result)
        {
            if (value != null)
            {
                bool b;
                double d;

                var ns = NumberStyles.AllowLeadingWhite |
                         NumberStyles.AllowTrailingWhite |
                         NumberStyles.AllowLeadingSign |
                         NumberStyles.AllowTrailingSign |
                         NumberStyles.AllowDecimalPoint;

                b = double.TryParse(value, ns, CultureInfo.CurrentCulture, out d);

                if (b)
                {
                    result = d;
                    return true;
                }

                string s2 = value.Replace(".", ",");

                b = double.TryParse(s2, NumberStyles.Number, CultureInfo.CurrentCulture, out d);

                if (b)
                {
                    result = d;
                    return true;
                }
            }

            result = 0f;
            return false;
        }
    }
}
