/*
 * A one-way converter that turns a string code into its description through one LVDescriptionList
 * shared by all instances. Any non-string value, including null, passes through unchanged.
 */
using Telbezo.Data.LVCode.HKP;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Module.Fensavio.HKP;

public class LeistungsVereinbarung2TextConverter : IValueConverter {

	private static readonly LVDescriptionList DescriptionList = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) {
		object? ret;
		if(value is string code) {
			// Whatever the list returns for the code is passed to the binding as is.
			ret = DescriptionList.Convert(code);
		}
        else {
            ret = value;
        }
		return ret;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        throw new NotImplementedException("ConvertBack"); }
}
