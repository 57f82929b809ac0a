/*
 * An int-valued selection decoration whose Value the base constructor binds two-way to the given
 * path on the instance; GetValueProperty tells the base which property to bind and read, and the
 * default is 0.
 */
using System.Windows;

namespace Telbezo.Infrastructure.Navigation
{
    public class SelectAIntDecoration(object instance, string path, string decorationName) : SelectValueDecoration(instance, path, decorationName)
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(int), typeof(SelectAIntDecoration), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override DependencyProperty GetValueProperty()
        {
            return ValueProperty;
        }
    }
}
