/*
 * Mirrors the inherited string Value as a bool IsChecked, storing a checked state as "1" and an
 * unchecked one as empty text.
 */
using System.Windows;

namespace Telbezo.Module.Care;

public abstract class DCBool : DCBase
{
    public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(DCBool), new PropertyMetadata(false, OnIsCheckedChanged));

    public bool IsChecked
    {
        get => (bool)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    protected override void AfterValueChanged()
    {
        // Empty text is false, numbers are true unless zero (so "2" checks), other text goes
        // through bool.TryParse, and unparsable text unchecks.
        IsChecked = string.IsNullOrEmpty(Value) ? false : int.TryParse(Value, out var i) ? i != 0 : bool.TryParse(Value, out var b) && b;
    }

    private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var t = (DCBool)d;

        // Until the element is initialized, IsChecked changes leave Value untouched.
        if (t.IsInitialized)
        {
            t.Value = t.IsChecked ? "1" : string.Empty;
        }
    }
}
