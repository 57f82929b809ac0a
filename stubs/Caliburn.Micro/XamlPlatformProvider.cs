// Stand-in for Caliburn.Micro (WPF part): the WPF platform services Caliburn.Micro.Core calls
// (UI thread, view loading, and how a view model's view closes: TryCloseAsync closes its window).
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro;

public class XamlPlatformProvider : IPlatformProvider
{
    readonly Dispatcher _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

    public bool InDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());

    public bool PropertyChangeNotificationsOnUIThread => true;

    public void BeginOnUIThread(System.Action action) => _dispatcher.BeginInvoke(action);

    public Task OnUIThreadAsync(Func<Task> action) =>
        _dispatcher.CheckAccess() ? action() : _dispatcher.InvokeAsync(action).Task.Unwrap();

    public void OnUIThread(System.Action action)
    {
        if (_dispatcher.CheckAccess()) action();
        else _dispatcher.Invoke(action);
    }

    /// <summary>The view inside a window that WindowManager made around it.</summary>
    public object GetFirstNonGeneratedView(object view) =>
        view is DependencyObject d && View.GetIsGenerated(d) && view is System.Windows.Controls.ContentControl { Content: { } content }
            ? content : view;

    public void ExecuteOnFirstLoad(object view, Action<object> handler)
    {
        if (view is not FrameworkElement element) return;
        if (element.IsLoaded) { handler(element); return; }
        RoutedEventHandler? loaded = null;
        loaded = (_, _) => { element.Loaded -= loaded; handler(element); };
        element.Loaded += loaded;
    }

    public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
    {
        if (view is not FrameworkElement element) return;
        EventHandler? updated = null;
        updated = (_, _) => { element.LayoutUpdated -= updated; handler(element); };
        element.LayoutUpdated += updated;
    }

    public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
    {
        foreach (var view in views)
        {
            var window = view as Window ?? (view as DependencyObject is { } d ? Window.GetWindow(d) : null);
            if (window == null) continue;
            return _ =>
            {
                // DialogResult can only be set on a window shown as a dialog; it closes the window.
                try { if (dialogResult != null) { window.DialogResult = dialogResult; return Task.CompletedTask; } }
                catch (InvalidOperationException) { }
                window.Close();
                return Task.CompletedTask;
            };
        }
        return _ => Task.CompletedTask;
    }
}
