using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace Telbezo.Module.Forms.Wpf.A
{
  /// <summary>
  /// The entry of the dictionary (second value) under the key (first value); the key itself when
  /// the dictionary has none.
  /// </summary>
  public class DictionaryValueConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
      values.Length > 1 && values[0] is { } key && values[1] is IDictionary dict && dict.Contains(key)
        ? dict[key]
        : values.Length > 0 ? $"{values[0]}" : string.Empty;

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
      throw new NotSupportedException();
  }
}
