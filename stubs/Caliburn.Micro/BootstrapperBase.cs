// Stand-in for Caliburn.Micro (WPF part): the bootstrapper base. Initialize sets up the WPF
// platform, the assemblies searched for views and the IoC hooks, runs Configure, and hooks the
// application's Startup, Exit and unhandled-exception events.
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro;

public abstract class BootstrapperBase
{
    readonly bool _useApplication;
    bool _isInitialized;

    protected BootstrapperBase(bool useApplication = true)
    {
        _useApplication = useApplication;
    }

    protected Application Application { get; set; } = null!;

    public void Initialize()
    {
        if (_isInitialized) return;
        _isInitialized = true;
        PlatformProvider.Current = new XamlPlatformProvider();
        // In design mode this stub returns without selecting assemblies, calling Configure or
        // setting the IoC hooks; Caliburn.Micro instead runs a design-time start that does those
        // steps, leaving out only the Application events.
        if (View.InDesignMode) return;
        StartRuntime();
    }

    protected virtual void StartRuntime()
    {
        AssemblySource.Instance.Clear();
        AssemblySource.Instance.AddRange(SelectAssemblies());
        if (_useApplication)
        {
            Application = Application.Current;
            PrepareApplication();
        }
        Configure();
        IoC.GetInstance = GetInstance;
        IoC.GetAllInstances = GetAllInstances;
        IoC.BuildUp = BuildUp;
    }

    protected virtual void PrepareApplication()
    {
        Application.Startup += OnStartup;
        Application.DispatcherUnhandledException += OnUnhandledException;
        Application.Exit += OnExit;
    }

    protected virtual void Configure() { }

    protected virtual IEnumerable<Assembly> SelectAssemblies() => [(Assembly.GetEntryAssembly() ?? GetType().Assembly)];

    protected virtual object GetInstance(Type service, string key) =>
        service == typeof(IWindowManager) ? new WindowManager() : Activator.CreateInstance(service)!;

    protected virtual IEnumerable<object> GetAllInstances(Type service) => [GetInstance(service, null!)];

    protected virtual void BuildUp(object instance) { }

    protected virtual void OnStartup(object sender, StartupEventArgs e) { }

    protected virtual void OnExit(object sender, EventArgs e) { }

    protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) { }

    protected Task DisplayRootViewForAsync(Type viewModelType, IDictionary<string, object>? settings = null) =>
        DisplayRootViewForModelAsync(IoC.GetInstance(viewModelType, null), settings);

    protected Task DisplayRootViewForAsync<TViewModel>(IDictionary<string, object>? settings = null) =>
        DisplayRootViewForAsync(typeof(TViewModel), settings);

    /// <summary>Shows the root model's window as the application's main window.</summary>
    static async Task DisplayRootViewForModelAsync(object rootModel, IDictionary<string, object>? settings)
    {
        var view = ViewLocator.LocateForModel(rootModel, null, null);
        var window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
        if (!ReferenceEquals(window, view)) View.SetIsGenerated(window, true);
        ViewModelBinder.Bind(rootModel, window, null);
        if (settings != null)
            foreach (var (name, value) in settings) window.GetType().GetProperty(name)?.SetValue(window, value);
        if (Application.Current != null) Application.Current.MainWindow = window;
        await ScreenExtensions.TryActivateAsync(rootModel);
        window.Closed += async (_, _) => await ScreenExtensions.TryDeactivateAsync(rootModel, true);
        window.Show();
    }
}
