/*
 * A one-way WPF converter that asks the shared LV_LPList instance to map the bound value, together
 * with the parameter's text, to a nullable int.
 */
using Telbezo.Data.LVCode.HKP;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Module.Fensavio.HKP;

public class LeistungsVereinbarung2LPConverter : IValueConverter {

	public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) {
		// Stays null, so the binding receives null, whenever no converter parameter is given.
		int? lp = null;
        if (parameter != null) {
			string param = parameter.ToString()!;
			lp = LV_LPList.Instance.Convert(value, param);
		}
		return lp;
	}

	/// <summary>
	/// Writing back through a two-way binding throws.
	/// </summary>
	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException("ConvertBack"); }
}
