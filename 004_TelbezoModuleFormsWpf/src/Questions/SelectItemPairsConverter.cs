using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Module.Forms.Wpf.Questions;

/// <summary>
/// The options of a question (SelectItem) as key/text pairs, the items FormSelectItemsControl takes.
/// </summary>
public class SelectItemPairsConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
    (value as IEnumerable<SelectItem> ?? []).Select(x => new KeyValuePair<string, string>(x.Key, x.Value)).ToArray();

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
    throw new NotSupportedException();
}
