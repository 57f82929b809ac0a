using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Telbezo.Infrastructure;

/// <summary>
/// Pushes the value of a property of the target element (e.g. a read-only ActualWidth) into
/// Value, which the view binds OneWayToSource to its view model.
/// </summary>
public class PushBinding : Freezable
{
    public static readonly DependencyProperty TargetListenerProperty = DependencyProperty.Register(
        nameof(TargetListener), typeof(object), typeof(PushBinding),
        new PropertyMetadata(null, (d, e) => ((PushBinding)d).Value = e.NewValue));

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(object), typeof(PushBinding),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public object TargetListener
    {
        get => GetValue(TargetListenerProperty);
        set => SetValue(TargetListenerProperty, value);
    }

    public object Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>
    /// The name of the target's property.
    /// </summary>
    public string TargetProperty { get; set; }

    /// <summary>
    /// Listens to the target's property; a name the target does not have sets nothing up.
    /// </summary>
    public void SetupTargetBinding(DependencyObject targetObject)
    {
        if (targetObject == null)
        {
            return;
        }

        var property = DependencyPropertyDescriptor.FromName(TargetProperty, targetObject.GetType(), targetObject.GetType())?.DependencyProperty;
        if (property != null)
        {
            BindingOperations.SetBinding(this, TargetListenerProperty,
                new Binding { Source = targetObject, Path = new PropertyPath(property), Mode = BindingMode.OneWay });
        }
    }

    protected override Freezable CreateInstanceCore() => new PushBinding();
}
