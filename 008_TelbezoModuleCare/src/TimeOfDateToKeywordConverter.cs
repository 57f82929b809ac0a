/*
 * Converts a timing period definition, LocalDate, DateTime or date string into a keyword for
 * display. A TimingPeriodDef with its own Keyword returns it directly. Any other input is turned
 * into a date and passed to TimingInfo.Default.GetInSpanKeyword. Input that yields
 * LocalDate.MinValue, such as an unparseable string or an unsupported type, returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;
using Telbezo.Common.Interval;
using Telbezo.Data;

namespace Telbezo.Module.Care
{
	public class TimeOfDateToKeywordConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string? inSpanKeyword = null;
			if (value is TimingPeriodDef timingPeriodDef && !string.IsNullOrEmpty(timingPeriodDef.Keyword))
			{
				return timingPeriodDef.Keyword;
			}
			// A TimingPeriodDef without a keyword is placed at LocalDate.MinValue plus its
			// SpanToStart. Strings are parsed with DateTime.TryParse.
			var date = value is TimingPeriodDef ? LocalDate.MinValue.Add(((TimingPeriodDef)value).SpanToStart) : value as LocalDate
				?? (value is DateTime ? ((DateTime)value).ToLocalDateEx() : value is string valueStr 
				? (DateTime.TryParse(valueStr, out var valueStrParsed) ? valueStrParsed.ToLocalDateEx() : LocalDate.MinValue)
				: LocalDate.MinValue);
			if (date != LocalDate.MinValue)
			{
				inSpanKeyword = TimingInfo.Default.GetInSpanKeyword(date!);
			};
			return inSpanKeyword;
		}

		[ExcludeFromCodeCoverage]
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// One-way only: any attempt to convert back throws.
			throw new NotImplementedException("ConvertBack");
		}
	}
}
