// Stand-in for Caliburn.Micro (WPF part): the View attached properties. View.Model finds the view
// for a model (ViewLocator), shows it as the content of its host and binds it (ViewModelBinder).
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro;

public static class View
{
    public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
        "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

    public static readonly DependencyProperty ContextProperty = DependencyProperty.RegisterAttached(
        "Context", typeof(object), typeof(View), new PropertyMetadata(null, OnContextChanged));

    /// <summary>Marks a window that WindowManager made around a view that is not a window itself.</summary>
    public static readonly DependencyProperty IsGeneratedProperty = DependencyProperty.RegisterAttached(
        "IsGenerated", typeof(bool), typeof(View), new PropertyMetadata(false));

    public static object GetModel(DependencyObject d) => d.GetValue(ModelProperty);
    public static void SetModel(DependencyObject d, object value) => d.SetValue(ModelProperty, value);
    public static object GetContext(DependencyObject d) => d.GetValue(ContextProperty);
    public static void SetContext(DependencyObject d, object value) => d.SetValue(ContextProperty, value);
    public static bool GetIsGenerated(DependencyObject d) => (bool)d.GetValue(IsGeneratedProperty);
    public static void SetIsGenerated(DependencyObject d, bool value) => d.SetValue(IsGeneratedProperty, value);

    public static bool InDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());

    static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue == e.NewValue) return;
        Show(d, e.NewValue, GetContext(d));
    }

    static void OnContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue == e.NewValue) return;
        var model = GetModel(d);
        if (model != null) Show(d, model, e.NewValue);
    }

    static void Show(DependencyObject host, object? model, object? context)
    {
        if (model == null)
        {
            SetContent(host, null);
            return;
        }
        var view = ViewLocator.LocateForModel(model, host, context);
        ViewModelBinder.Bind(model, view, context);
        SetContent(host, view);
    }

    static void SetContent(DependencyObject host, UIElement? view)
    {
        // Other hosts are left unchanged here; Caliburn.Micro sets whatever property the host's
        // ContentProperty attribute names.
        switch (host)
        {
            case ContentControl cc: cc.Content = view; break;
            case ContentPresenter cp: cp.Content = view; break;
            case Border b: b.Child = view; break;
            case Panel p:
                p.Children.Clear();
                if (view != null) p.Children.Add(view);
                break;
        }
    }
}
