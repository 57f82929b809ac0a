/*
 * Builds one view model per Uid in Ids through Factory and exposes them in the read-only VMs array
 * for the control's template. A change to either Ids or Factory reruns SetVM, so view models
 * appear only once both are set. While either is null, VMs is an empty array. The array is rebuilt
 * in full on each change, so earlier view model objects are replaced rather than reused.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Controls {
  public class NoteControl : Control {
    static NoteControl() {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(NoteControl),
        new FrameworkPropertyMetadata(typeof(NoteControl)));
    }

    private static readonly DependencyPropertyKey
      VMsPropertyKey = DependencyProperty.RegisterReadOnly("VMs", typeof(object[]), typeof(NoteControl),
        new PropertyMetadata(Array.Empty<object>()));

    public static readonly DependencyProperty VMsProperty = VMsPropertyKey.DependencyProperty;

    public object[] VMs {
      get => (object[])GetValue(VMsProperty);
      private set => SetValue(VMsPropertyKey, value);
    }

    public static readonly DependencyProperty FactoryProperty
      = DependencyProperty.Register("Factory", typeof(INoteViewModelFactory), typeof(NoteControl),
        new PropertyMetadata(OnIdOrFactoryChanged));

    public INoteViewModelFactory Factory {
      get => (INoteViewModelFactory)GetValue(FactoryProperty);
      set => SetValue(FactoryProperty, value);
    }

    public static readonly DependencyProperty IdsProperty
      = DependencyProperty.Register("Ids", typeof(IEnumerable<Uid>), typeof(NoteControl),
        new PropertyMetadata(OnIdOrFactoryChanged));

    public IEnumerable<Uid> Ids {
      get => (IEnumerable<Uid>)GetValue(IdsProperty);
      set => SetValue(IdsProperty, value);
    }

    private void SetVM() {
      if (Ids != null && Factory != null) {
        // Ids is enumerated once here; later changes inside the same collection are not seen,
        // because only assigning the property runs the callback.
        VMs = Ids.Select(x => Factory.Create(x)).ToArray();
      } else {
        VMs = Array.Empty<object>();
      }
    }

    private static void OnIdOrFactoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
      var obj = d as NoteControl;
      if (obj != null) {
        obj.SetVM();
      }
    }
  }
}
