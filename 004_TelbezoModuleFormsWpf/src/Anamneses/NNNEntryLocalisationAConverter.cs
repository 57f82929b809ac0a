/*
 * A one-way WPF converter that maps a code, given as an int or a numeric string, to its text in
 * NNN.Localization.ItemsA; unknown codes give an empty string and other values pass through
 * unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telbezo.Data.Forms.Anamneses;

namespace Telbezo.Module.Forms.Wpf.Anamneses;

public class NNNEntryLocalisationAConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    if (value is string s)
    {
      // A failed parse leaves v at 0, so non-numeric text is looked up as code 0.
      int.TryParse(s, out var v);
      
      if (!NNN.Localization.ItemsA.TryGetValue(v, out var a)) return string.Empty;
      return a;
    }

    if (value is int i)
    {
       if (!NNN.Localization.ItemsA.TryGetValue(i, out var a)) return string.Empty;
      return a;
    }

    return value;


  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotSupportedException();
  }
}
