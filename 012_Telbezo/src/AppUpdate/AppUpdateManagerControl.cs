/*
 * A WPF control that carries an update manager in its Instance dependency property for its
 * template to bind to, and takes its look from a default style keyed on its own type.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Infrastructure;

namespace Telbezo.AppUpdate;

public class AppUpdateManagerControl : Control
{
    public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register(nameof(Instance), typeof(IAppUpdateManager), typeof(AppUpdateManagerControl));
    static AppUpdateManagerControl()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(AppUpdateManagerControl), new FrameworkPropertyMetadata(typeof(AppUpdateManagerControl)));
    }

    public IAppUpdateManager Instance
    {
        get => (IAppUpdateManager)GetValue(InstanceProperty);
        set => SetValue(InstanceProperty, value);
    }
}
