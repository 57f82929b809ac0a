// Stand-in for Caliburn.Micro (WPF part): shows a view model as a window. Its view is located and
// bound; a view that is no window gets a plain one around it. The model is activated when shown,
// asked (IGuardClose) before the window closes, and deactivated with close when it has closed; a
// model that closes itself (TryCloseAsync) closes the window.
using System.Windows;

namespace Caliburn.Micro;

public interface IWindowManager
{
    Task<bool?> ShowDialogAsync(object rootModel, object? context = null, IDictionary<string, object>? settings = null);
}

public class WindowManager : IWindowManager
{
    public virtual async Task<bool?> ShowDialogAsync(object rootModel, object? context = null, IDictionary<string, object>? settings = null)
    {
        var window = await CreateWindowAsync(rootModel, context, settings);
        return window.ShowDialog();
    }

    protected virtual async Task<Window> CreateWindowAsync(object rootModel, object? context, IDictionary<string, object>? settings)
    {
        var view = EnsureWindow(ViewLocator.LocateForModel(rootModel, null, context));
        ViewModelBinder.Bind(rootModel, view, context);
        ApplySettings(view, settings);
        await ScreenExtensions.TryActivateAsync(rootModel);
        Conduct(rootModel, view);
        return view;
    }

    protected virtual Window EnsureWindow(UIElement view)
    {
        if (view is Window window)
        {
            window.Owner ??= InferOwner(window);
            return window;
        }
        window = new Window
        {
            Content = view,
            SizeToContent = SizeToContent.WidthAndHeight,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
        };
        View.SetIsGenerated(window, true);
        window.Owner = InferOwner(window);
        return window;
    }

    static Window? InferOwner(Window window)
    {
        var active = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                     ?? Application.Current?.MainWindow;
        return ReferenceEquals(active, window) || active is { IsLoaded: false } ? null : active;
    }

    static void ApplySettings(object target, IDictionary<string, object>? settings)
    {
        if (settings == null) return;
        foreach (var (name, value) in settings)
            target.GetType().GetProperty(name)?.SetValue(target, value);
    }

    static void Conduct(object model, Window window)
    {
        var closingFromModel = false;
        var closingFromView = false;
        var guardChecked = false;

        if (model is IDeactivate deactivatable)
            deactivatable.Deactivated += (_, e) =>
            {
                if (!e.WasClosed || closingFromView) return Task.CompletedTask;
                closingFromModel = true;
                window.Close();
                return Task.CompletedTask;
            };

        window.Closing += async (_, e) =>
        {
            if (closingFromModel || guardChecked || model is not IGuardClose guard) return;
            var dialogResult = window.DialogResult;
            e.Cancel = true;
            if (await guard.CanCloseAsync(CancellationToken.None))
            {
                guardChecked = true;
                // A dialog closed with a result (TryCloseAsync(true)) keeps it.
                if (dialogResult != null) window.DialogResult = dialogResult;
                else window.Close();
            }
        };

        window.Closed += async (_, _) =>
        {
            if (closingFromModel) return;
            closingFromView = true;
            await ScreenExtensions.TryDeactivateAsync(model, true);
        };
    }
}
