// Stand-in for Caliburn.Micro (WPF part): binds a view to its model. The model becomes the view's
// DataContext; named elements (x:Name) bind by convention to the model property of the same name
// ("A_B" is the path A.B), or, when the model has a method of that name, invoke it (Message.Attach).
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro;

public static class ViewModelBinder
{
    /// <summary>
    /// Bind is a fixed method in this stub, whereas in Caliburn.Micro it is a public static
    /// delegate field that an application can replace.
    /// </summary>
    public static void Bind(object viewModel, DependencyObject view, object? context)
    {
        if (view is FrameworkElement element)
        {
            if (!ReferenceEquals(element.DataContext, viewModel)) element.DataContext = viewModel;
            var bindingRoot = View.GetIsGenerated(element) && element is ContentControl { Content: FrameworkElement inner } ? inner : element;
            foreach (var named in NamedElements(bindingRoot))
                BindByConvention(viewModel, named);
            // This stub binds the window title to DisplayName, one-way, for any Window passed to
            // Bind; in Caliburn.Micro the WindowManager sets up that binding, two-way, for the
            // windows it creates.
            if (viewModel is IHaveDisplayName && element is Window window
                && BindingOperations.GetBindingExpression(window, Window.TitleProperty) == null
                && string.IsNullOrEmpty(window.Title))
                window.SetBinding(Window.TitleProperty, new Binding(nameof(IHaveDisplayName.DisplayName)) { Mode = BindingMode.OneWay });
        }
        if (viewModel is IViewAware viewAware) viewAware.AttachView(view, context);
    }

    /// <summary>Named elements of this view (logical tree), not descending into nested views or bound item lists.</summary>
    static IEnumerable<FrameworkElement> NamedElements(FrameworkElement root)
    {
        var queue = new Queue<object>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            if (queue.Dequeue() is not DependencyObject current) continue;
            if (current is FrameworkElement fe && !ReferenceEquals(fe, root))
            {
                if (!string.IsNullOrEmpty(fe.Name)) yield return fe;
                if (fe is UserControl || fe is Window || View.GetModel(fe) != null) continue;
                if (fe is ItemsControl { ItemsSource: not null }) continue;
            }
            foreach (var child in LogicalTreeHelper.GetChildren(current))
                queue.Enqueue(child);
        }
    }

    static void BindByConvention(object viewModel, FrameworkElement element)
    {
        var name = element.Name.Trim('_');
        var path = name.Replace('_', '.');
        var type = viewModel.GetType();
        var first = path.Split('.')[0];
        var property = type.GetProperty(first, BindingFlags.Public | BindingFlags.Instance);
        if (property == null)
        {
            // A method is matched only when no property has the element's name, and only the bare
            // method name is attached. Caliburn.Micro binds methods before properties and adds the
            // method's parameter names in parentheses to the message.
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == name);
            if (method != null && string.IsNullOrEmpty(Message.GetAttach(element)))
                Message.SetAttach(element, name);
            return;
        }
        var propertyType = path == first ? property.PropertyType : typeof(object);
        var canWrite = path != first || property.CanWrite;
        if (ConventionProperty(element, propertyType) is not { } target) return;
        if (BindingOperations.GetBindingExpressionBase(element, target) != null) return;
        element.SetBinding(target, new Binding(path)
        {
            Mode = canWrite && IsTwoWay(target) ? BindingMode.TwoWay : BindingMode.OneWay,
            UpdateSourceTrigger = target == TextBox.TextProperty ? UpdateSourceTrigger.PropertyChanged : UpdateSourceTrigger.Default,
        });
        if (element is ItemsControl items && target == ItemsControl.ItemsSourceProperty)
        {
            if (element is Selector selector) BindSelectedItem(type, name, selector);
            var itemType = propertyType.IsGenericType ? propertyType.GetGenericArguments()[0] : null;
            if (items.ItemTemplate == null && items.ItemTemplateSelector == null && string.IsNullOrEmpty(items.DisplayMemberPath)
                && (itemType == null || !IsPlain(itemType)))
                items.ItemTemplate = DefaultItemTemplate;
        }
    }

    static bool IsTwoWay(DependencyProperty p) =>
        p == TextBox.TextProperty || p == ToggleButton.IsCheckedProperty || p == Selector.SelectedItemProperty
        || p == RangeBase.ValueProperty || p == DatePicker.SelectedDateProperty || p == Expander.IsExpandedProperty;

    static DependencyProperty? ConventionProperty(FrameworkElement element, Type propertyType) => element switch
    {
        TextBox => TextBox.TextProperty,
        TextBlock => TextBlock.TextProperty,
        ToggleButton => ToggleButton.IsCheckedProperty,
        ItemsControl => ItemsControl.ItemsSourceProperty,
        RangeBase => RangeBase.ValueProperty,
        DatePicker => DatePicker.SelectedDateProperty,
        Image => Image.SourceProperty,
        Expander => Expander.IsExpandedProperty,
        ButtonBase => ContentControl.ContentProperty,
        ContentControl cc => IsPlain(propertyType) || cc.ContentTemplate != null || cc.ContentTemplateSelector != null
            ? ContentControl.ContentProperty : View.ModelProperty,
        PasswordBox => null,
        _ => FrameworkElement.DataContextProperty,
    };

    static bool IsPlain(Type type) => type.IsValueType || type == typeof(string);

    /// <summary>"Items" pairs with "SelectedItem", "ActiveItem" or "CurrentItem" when the model has one.</summary>
    static void BindSelectedItem(Type type, string name, Selector selector)
    {
        if (BindingOperations.GetBindingExpressionBase(selector, Selector.SelectedItemProperty) != null) return;
        var singular = name.EndsWith("ies") ? name[..^3] + "y" : name.EndsWith("es") && !name.EndsWith("ses") ? name[..^1] : name.TrimEnd('s');
        foreach (var prefix in new[] { "Active", "Selected", "Current" })
        {
            var p = type.GetProperty(prefix + singular, BindingFlags.Public | BindingFlags.Instance);
            if (p == null) continue;
            selector.SetBinding(Selector.SelectedItemProperty, new Binding(p.Name) { Mode = p.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay });
            return;
        }
    }

    /// <summary>Items without a template show the view of each item.</summary>
    static readonly DataTemplate DefaultItemTemplate = CreateDefaultItemTemplate();

    static DataTemplate CreateDefaultItemTemplate()
    {
        var factory = new FrameworkElementFactory(typeof(ContentControl));
        factory.SetBinding(View.ModelProperty, new Binding());
        factory.SetValue(Control.IsTabStopProperty, false);
        var template = new DataTemplate { VisualTree = factory };
        template.Seal();
        return template;
    }
}
