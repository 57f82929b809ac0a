/*
 * Date-selecting decoration that registers a LocalDate dependency property binding two-way by
 * default. It hands that property to its base class through GetValueProperty.
 */
using System.Windows;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Navigation;

public class SelectADateDecoration : SelectValueDecoration
{
    public SelectADateDecoration(object instance, string path, string decorationName)
        : base(instance, path, decorationName)
    {
    }

    public LocalDate Date
    {
        get => (LocalDate)GetValue(DateProperty);
        set => SetValue(DateProperty, value);
    }

    /// <summary>
    /// The default LocalDate.Today is evaluated once, when the type is initialized, not per
    /// instance or per day.
    /// </summary>
    public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(LocalDate), typeof(SelectADateDecoration), new FrameworkPropertyMetadata(LocalDate.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    protected override DependencyProperty GetValueProperty()
    {
        return DateProperty;
    }
}
