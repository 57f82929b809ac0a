/*
 * Maps a message container object to a fixed order number for WPF binding. Signing schedule,
 * standard task, on-demand task and sidebar toggle containers map to 1 through 4, and any other
 * value, null included, falls back to 1.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data.Care;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Module.Care
{
	public class Container2OrderConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			const int NavigateTo = 1;
			const int NextTaskToSign = 2;
			const int OnDemandTask = 3;
			const int ToggleSidebar = 4;

			return value switch
			{
				SigningScheduleMessageContainer => NavigateTo,
				FromStandardTasksMessageContainer => NextTaskToSign,
				OnDemandTaskMessageContainer => OnDemandTask,
				ToggleSideBarMessageContainer => ToggleSidebar,
				_ => NavigateTo
			};
		}

		/// <summary>
		/// The converter is one-way; a two-way binding that writes back throws here.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
