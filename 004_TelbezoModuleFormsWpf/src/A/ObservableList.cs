using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telbezo.Module.Forms.Wpf.A
{
  /// <summary>
  /// An observable list that reports each item added or removed to the given callbacks (with the
  /// list as sender), so a second list can follow it.
  /// </summary>
  public class ObservableList<T>(IEnumerable<T> items, Action<object, T> onAdded, Action<object, T> onRemoved)
    : ObservableCollection<T>(items)
  {
    protected override void InsertItem(int index, T item)
    {
      base.InsertItem(index, item);
      onAdded?.Invoke(this, item);
    }

    protected override void RemoveItem(int index)
    {
      var item = this[index];
      base.RemoveItem(index);
      onRemoved?.Invoke(this, item);
    }
  }
}
