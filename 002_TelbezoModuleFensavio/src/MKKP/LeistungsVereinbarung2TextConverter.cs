/*
 * A one-way converter that looks up the bound value's text in a shared LVDescriptionList. It
 * returns the code, a space and the description, or null when the value is null or the code is not
 * listed.
 */
using Telbezo.Data.LVCode.MKKP;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Module.Fensavio.MKKP;

public class LeistungsVereinbarung2TextConverter : IValueConverter {

	public bool ShowCode { get; set; }

	private static readonly LVDescriptionList DescriptionList = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) {
		string? description = null;
		if( value != null) {
			string code = value.ToString()!;
			if (DescriptionList.Entries.ContainsKey(code)) {
				// For example, a code "X" listed with description "Y" yields "X Y".
				description = code + " " + DescriptionList.Entries[code];
			}
		}
		return description;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { 
		throw new NotImplementedException("ConvertBack"); 
	}
}
