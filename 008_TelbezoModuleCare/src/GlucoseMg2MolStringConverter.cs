/*
 * Converts a glucose reading held as a string between its mg value and its mol value, using the
 * factor 18.02. Convert divides and rounds to one decimal; ConvertBack multiplies and rounds to a
 * whole number. For example, "100" becomes 100 / 18.02 = 5.549, shown as "5.5", and "5.5" converts
 * back to 99.11, shown as "99".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Common;

namespace Telbezo.Module.Care
{
	[ValueConversion(typeof(string), typeof(string))]
	public class GlucoseMg2MolStringConverter: IValueConverter
	{
		const double Factor = 18.02; // mg2mol

		/// <summary>
		/// Accepts an int or an integer string; a decimal string such as "5.5" or any other type
		/// yields null.
		/// </summary>
		public object? Convert(object? value, Type targetType, object parameter, CultureInfo culture)
		{
			double? result = null;

			if ( value is int i )
			{
				result = Math.Round(i / Factor, 1);
			}
			else if ( value is string s )
			{
				if ( int.TryParse(s, out int intVal) )
				{
					result = Math.Round(intVal / Factor, 1);
				}
			}

			if ( result.HasValue )
				return result.Value.ToString();
			else
				return null;
		}

		public object? ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			int? result = null;

			// String input is parsed by DoubleToStringConverterHelper.String2Double; when it
			// returns null, the result is null.
			if ( value is double d )
			{
				result = (int)Math.Round(d * Factor, 0);
			}
			else if ( value is string s )
			{
				var parsedDouble = DoubleToStringConverterHelper.String2Double(s);
				if ( parsedDouble != null )
				{
					result = (int)Math.Round(parsedDouble.Value * Factor, 0);
				}
			}

			if ( result.HasValue )
				return result.Value.ToString();
			else
				return null;
		}
	}
}
