using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telbezo.Data.Forms;

namespace Telbezo.Module.Forms.Wpf.A
{
  /// <summary>
  /// Shows one keyed description in KeyedDescriptionListControl: key and description of the
  /// wrapped entity, with change notification when the description is edited.
  /// </summary>
  public class KeyedDescriptionWrapper<E>(IKeyedDescription<E> entity) : INotifyPropertyChanged where E : Enum
  {
    public IKeyedDescription<E> Entity { get; } = entity;

    public E Key => Entity.Key;

    public string Description
    {
      get => Entity.Description;
      set
      {
        if (Entity.Description == value) return;
        Entity.Description = value;
        OnPropertyChanged();
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string name = null) =>
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
  }
}
