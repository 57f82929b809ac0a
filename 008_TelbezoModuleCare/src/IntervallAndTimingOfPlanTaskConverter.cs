/*
 * Builds the display text of a plan task's interval and timing from either an IPlanTaskDefinition
 * or a PlanTaskDefinitionEditEntry2. An empty interval gives an empty string. A missing timing, or
 * an interval of the like-group kind, gives the interval alone; otherwise the text is "interval -
 * timing", for example "täglich - morgens". Any other value type is treated as having an empty
 * interval.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Common.Interval;
using Telbezo.Data.Care;
using Telbezo.Data.DM;

namespace Telbezo.Module.Care
{
	public class IntervallAndTimingOfPlanTaskConverter: IValueConverter
	{
		public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			string timing = string.Empty;
			string interval = string.Empty;

			if ( value is IPlanTaskDefinition definition )
			{
				interval = definition.Interval!;
				timing = definition.Timing!;
			}
			else if ( value is PlanTaskDefinitionEditEntry2 entry )
			{
				interval = entry.Interval!;
				timing = entry.Timing!;
			}

			string? result = null;

			if ( string.IsNullOrEmpty(interval) )
			{
				result = string.Empty;
			}
			else if ( string.IsNullOrEmpty(timing) ||
			          IntervalIncrementorHelper.IsLikeGroupInterval(interval)
			        )
			{
				result = interval;
			}
			else
			{
				result = $"{interval} - {timing}";
			}

			return result;
		}

		[ExcludeFromCodeCoverage]
		public object? ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			throw new NotImplementedException("ConvertBack");
		}
	}
}
