using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Squirrel;
using Telbezo.Common;
using Telbezo.Infrastructure;
using Telbezo.Module.Data.Services;
using Telbezo.Module.Logging;

namespace Telbezo;

/// <summary>
///     Interaction logic for App.xaml
/// </summary>
public partial class App
{
    const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.example/9";

    static App()
    {
        Sentry.SentrySdk.Init(o =>
        {
            o.Dsn = SentryDsn;
            o.TracesSampleRate = 1.0;
        });

        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        // Update flow
        if (Environment.GetCommandLineArgs().Where(x => x?.StartsWith("--squirrel-") ?? false).Any())
        {
            typeof(App).Log().Debug("squirrel update");

            var updateAddress = new LocalSettingsProvider<Telbezo.Module.Login.LoginSettings>(Telbezo.Module.Login.LoginSettings.Id).GetSettings()?.AppUpdateAddress;
            if (string.IsNullOrEmpty(updateAddress))
            {
                updateAddress = "https://updates.example";
            }

            using (new UpdateManager(updateAddress!, "Telbezo"))
            {
                SquirrelAwareApp.HandleEvents(onInitialInstall: (v, tools) => tools.CreateShortcutForThisExe(ShortcutLocation.StartMenu | ShortcutLocation.Desktop),
                    onAppUninstall: (v, tools) => tools.RemoveShortcutForThisExe(ShortcutLocation.StartMenu | ShortcutLocation.Desktop));
            }
        }

        ApplicationStopwatch.Instance.SetLap(ApplicationStopwatch.LapNames.Zero);

        string key = "";

#if DEBUG
#else
        key = "YOUR_EXCEPTIONLESS_API_KEY";
#endif

        LoggingHelperWPF.Init(SentryDsn, key, "telbezo");
    }

    public App()
    {
        new WpfUiDispatcher();

        // This catches exceptions that are thrown on the main UI thread
        DispatcherUnhandledException += App_DispatcherUnhandledException;

        Dispatcher.UnhandledException += Dispatcher_UnhandledException;
        TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
    }

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        ControlzEx.Theming.ThemeManager.Current.ChangeTheme(this, "Light.Blue");
        FontManager.ChangeSize(this, FontManager.SizeM);
        FontManager.SetFont(this);
    }

    void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Log the exception...
        Sentry.SentrySdk.CaptureException(e.Exception);
        e.Handled = true;
    }

    static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        if (e.ExceptionObject is Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
        }
        else
        {
            typeof(App).Log().Error($"CurrentDomain_UnhandledException: {e.ExceptionObject}");
        }
    }

    void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
        // Log the exception...
        Sentry.SentrySdk.CaptureException(e.Exception);
        e.SetObserved();
    }

    void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Log the exception...
        Sentry.SentrySdk.CaptureException(e.Exception);
        e.Handled = true;
    }
}

internal class WpfUiDispatcher : UiDispatcher
{
    readonly Dispatcher _dispatcher;

    public WpfUiDispatcher()
    {
        instance = this;
        _dispatcher = Dispatcher.CurrentDispatcher;
    }
    public override async Task Invoke(Func<Task> h) => await _dispatcher.InvokeAsync(async () => await h?.Invoke());
}
