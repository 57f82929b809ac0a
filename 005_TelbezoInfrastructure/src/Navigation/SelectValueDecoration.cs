/*
 * Base for decorations exposing one dependency property bound two-way to a path on a source
 * object. The value doubles as the decoration's Content, and Deactivate2 drops the binding.
 */
using System.Windows;
using System.Windows.Data;

namespace Telbezo.Infrastructure.Navigation
{
    public abstract class SelectValueDecoration : DependencyObject, IDeactivate2, IScreenDecoration
    {
        protected abstract DependencyProperty GetValueProperty();

        public SelectValueDecoration(object instance, string path, string decorationName)
        {
            Name = decorationName;
            Binding pathBinding = new Binding(path) { Source = instance, Mode = BindingMode.TwoWay };
            // GetValueProperty is called from this constructor before subclass constructors run,
            // so overrides must not rely on instance state; the shown ones return static fields.
            BindingOperations.SetBinding(this, GetValueProperty(), pathBinding);
        }

        public void Deactivate2()
        {
            BindingOperations.ClearAllBindings(this);
        }

        object IScreenDecoration.Content => Content;

        protected object Content => GetValue(GetValueProperty());

        public string Name { get; }
    }
}
