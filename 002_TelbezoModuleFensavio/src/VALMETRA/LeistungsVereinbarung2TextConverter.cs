/*
 * Turns a bound value into its code text followed by a space and the entry stored for that code in
 * a shared LVDescriptionList, or null when the value is null or has no entry; converting back
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data.LVCode.VALMETRA;

namespace Telbezo.Module.Fensavio.VALMETRA;

public class LeistungsVereinbarung2TextConverter : IValueConverter
{
    private static readonly LVDescriptionList DescriptionList = new();

    public bool ShowCode { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string? result = null;
        if (value != null)
        {
            string code = value.ToString();
            if (DescriptionList.Entries.ContainsKey(code))
            {
                result = code + " " + DescriptionList.Entries[code];
            }
        }

        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException("ConvertBack");
    }
}
