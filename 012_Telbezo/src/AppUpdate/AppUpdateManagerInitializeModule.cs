/*
 * Two seconds after initialization, on the caller's synchronization context, adds update
 * strategies to the manager. A Squirrel install gets a Squirrel strategy recreated every 15
 * minutes plus a setup-page strategy, and every install gets a WebView2 setup strategy. A test
 * strategy that only steps its status on a timer sits alongside.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Telbezo.Common;
using Telbezo.Infrastructure;
using Telbezo.Module.Login;

namespace Telbezo.AppUpdate;

public class AppUpdateManagerInitializeModule(IAppUpdateManager updateManager) : IModule
{
    private readonly IAppUpdateManager _updateManager = updateManager;

    /// <summary>
    /// Must be called on a thread with a synchronization context, such as the UI thread, or
    /// FromCurrentSynchronizationContext throws; the method returns before the delayed check runs.
    /// </summary>
    public Task InitializeAsync()
    {
        //Check async for updates
        Task.Delay(2000).ContinueWith(x => Initialize(), TaskScheduler.FromCurrentSynchronizationContext());
        return Task.CompletedTask;
    }

    private void Initialize()
    {
        if (SquirrelAppUpdateManager.IsSquirrelApplication())
        {
            AddSquirrelAppUpdateStrategy();
            AddSetupAppUpdateStrategy();
        }

        _updateManager.AddStrategy(new WebView2SetupStrategy("https://go.microsoft.com/fwlink/p/?LinkId=2124703"));
    }

    private void AddSetupAppUpdateStrategy()
    {
        _updateManager.AddStrategy(new SetupAppUpdateStrategy("https://setup.vendor.example"));
    }

    private void AddSquirrelAppUpdateStrategy()
    {
        // The factory rereads AppUpdateAddress on every call, so a changed setting takes effect at
        // the next 15-minute tick; an empty address yields null, which AddStrategy ignores.
        _updateManager.Register(
            () =>
            {
                var pathToUpdate = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id).GetSettings()?.AppUpdateAddress;
                if (!string.IsNullOrEmpty(pathToUpdate))
                {
                    this.Log().Info("AddSquirrelAppUpdateStrategy: " + pathToUpdate);
                    return new SquirrelAppUpdateManager(pathToUpdate);
                }
                return null;
            }
            , 15, true);
    }
}

/// <summary>
/// Starts at Checking and moves Status one enum step every five seconds, raising PropertyChanged,
/// and stops its timer once it reaches NoUpdateFound.
/// </summary>
public class DummyAppUpdateStrategy : IAppUpdateStrategy
{
    System.Windows.Threading.DispatcherTimer _timer;
    public DummyAppUpdateStrategy()
    {
        Status = AppUpdateStatus.Checking;
        _timer = new System.Windows.Threading.DispatcherTimer();
        _timer.Interval = TimeSpan.FromSeconds(5);
        _timer.Tick += (s, e) =>
        {
            Status = Status + 1;
            OnPropertyChanged(nameof(Status));
            if (Status == AppUpdateStatus.NoUpdateFound)
            {
                _timer.Stop();
            }
        };
        _timer.Start();
    }
    public AppUpdateStatus Status { get; set; }
    public object? UserInteractionVM => null;
    public event PropertyChangedEventHandler? PropertyChanged;
    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
