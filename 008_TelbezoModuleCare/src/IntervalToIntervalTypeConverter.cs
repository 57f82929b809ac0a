/*
 * Parses an interval string and returns its IntervalType, dated from LocalDate.Today to
 * LocalDate.MaxValue. Non-string input, an empty string, or an interval that Create returns as
 * null all give IntervalType.Daily.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Common.Interval;
using Telbezo.Data;

namespace Telbezo.Module.Care
{
	public class IntervalToIntervalTypeConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			var result = IntervalType.Daily;

			if ( value is string interval && !string.IsNullOrEmpty(interval) )
			{
				var incrementor = IntervalIncrementorHelper.Create(interval, LocalDate.Today, LocalDate.MaxValue);
				if ( incrementor != null )
				{
					result = incrementor.IntervalType;
				}
			}

			return result;
		}

		/// <summary>
		/// One-way only; writing back throws NotImplementedException.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			throw new NotImplementedException("ConvertBack");
		}
	}
}
