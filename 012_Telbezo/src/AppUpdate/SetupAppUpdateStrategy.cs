/*
 * Checks a web setup location for a newer version and, if one is found, offers the user an install
 * action that puts a launcher in place and shuts the application down. The constructor captures
 * the dispatcher and starts the check without awaiting it. The check reads a VERSION text from the
 * update URL, compares it with the executing assembly's version and moves Status through Checking
 * to Error, UpdateFound or NoUpdateFound. Cancelling the offer sets NoUpdateFound, which is the
 * status AppUpdateManager drops strategies on.
 */
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Infrastructure;

namespace Telbezo.AppUpdate;

public class SetupAppUpdateStrategy : NotifyPropertyChangedBase, IAppUpdateStrategy
{
    private readonly Dispatcher _dispatcher;
    private readonly string _updateUrl;
    private AppUpdateStatus _status;
    private object? _interactionVM;

    public SetupAppUpdateStrategy(string updateUrl)
    {
        // Captured here so the found-update state is later set on the creating thread's
        // dispatcher.
        _dispatcher = Dispatcher.CurrentDispatcher;
        _updateUrl = updateUrl;

        // Not awaited, so the constructor returns before the check finishes.
        CheckForUpdatesAsync();
    }

    public AppUpdateStatus Status
    {
        get => _status;
        private set => SetProperty(ref _status, value, () => Status);
    }

    public object? UserInteractionVM
    {
        get => _interactionVM;
        set => SetProperty(ref _interactionVM, value, () => UserInteractionVM);
    }

    private async Task CheckForUpdatesAsync()
    {
        //lets wait little a bit so to settle current application
        await Task.Delay(2000);

        if (string.IsNullOrEmpty(_updateUrl))
        {
            this.Log().Info("No UpdateUrl provided");
            Status = AppUpdateStatus.NoUpdateFound;
            return;
        }

        this.Log().Info("CheckForUpdates");
        Status = AppUpdateStatus.Checking;

        using HttpClient httpClient = new HttpClient();
        Uri url = new Uri(_updateUrl);
        this.Log().Info($"Get Version: {url}");

        HttpResponseMessage response;
        try
        {
            response = await httpClient.GetAsync($"{url}/VERSION".EnsureUri());
        }
        catch (Exception ex)
        {
            // A network or read failure sets the status to Error, as a failed response does.
            this.Log().Error(ex);
            Status = AppUpdateStatus.Error;
            return;
        }

        if (!response.IsSuccessStatusCode)
        {
            this.Log().Info($"Get Version faild: {url}");
            Status = AppUpdateStatus.Error;
            return;
        }

        string? latestVersion;
        try
        {
            latestVersion = await response.Content.ReadAsStringAsync();
        }
        catch (Exception ex)
        {
            this.Log().Error(ex);
            Status = AppUpdateStatus.Error;
            return;
        }

        if (!string.IsNullOrEmpty(latestVersion))
        {
            this.Log().Info("Got Version: " + latestVersion);
            Version remoteVersion = new Version(latestVersion);
            Version localVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version!;
            // Revision is ignored, and the first two thresholds test only the remote Build.
            // Example with local 3.2.40: remote 3.2.51 qualifies (51 > 40 + 10) but 3.2.50 does
            // not; 3.3.6 qualifies but 3.3.5 does not, because a newer minor needs a remote Build
            // above 5; 4.0.2 fails for the same reason.
            if ((remoteVersion.Major > localVersion.Major && remoteVersion.Build > 5)
                || (remoteVersion.Major == localVersion.Major && remoteVersion.Minor > localVersion.Minor && remoteVersion.Build > 5)
                || (remoteVersion.Major == localVersion.Major && remoteVersion.Minor == localVersion.Minor && remoteVersion.Build > localVersion.Build + 10))
            {
                // Runs the status change and view model creation on the captured dispatcher,
                // whichever thread the awaits resume on.
                _dispatcher.Invoke(() =>
                {
                    Status = AppUpdateStatus.UpdateFound;
                    UserInteractionVM = new UserInteractionViewModel(
                        app: _updateUrl,
                        message: "Es ist eine neue Version verfügbar!",
                        actionText: "jetzt installieren",
                        actionTask: Launch,
                        () =>
                        {
                            this.Log().Info("userinteraction is canceled");
                            Status = AppUpdateStatus.NoUpdateFound;
                            UserInteractionVM = null;
                        });
                });
                return;
            }
        }
        Status = AppUpdateStatus.NoUpdateFound;
    }

    /// <summary>
    /// Copies Telbezo.Launcher.exe from the folder of the assembly holding DataObjectInfo into
    /// Downloads, replacing any earlier copy. It then deletes Update.exe one level above the
    /// executing assembly, starts the launcher through cmd.exe and shuts the application down. Once
    /// Update.exe is deleted, IsSquirrelApplication returns false on later starts.
    /// </summary>
    private void Launch()
    {
        this.Log().Info("Copy Telbezo.Launcher to downloads");
        //copy
        string launcherFile = System.IO.Path.Combine(
            Path.GetDirectoryName(typeof(Data.DataObjectInfo).Assembly.Location)!, "Telbezo.Launcher.exe");
        if (!System.IO.File.Exists(launcherFile))
        {
            this.Log().Error("missing Telbezo.Launcher.exe!");
            return;
        }
        string launcherDestination = System.IO.Path.Combine(KnownFolders.GetPath(KnownFolder.Downloads), "Telbezo.Launcher.exe");
        try
        {
            if (System.IO.File.Exists(launcherDestination))
            {
                System.IO.File.Delete(launcherDestination);
            }

            System.IO.File.Copy(launcherFile, launcherDestination);

            this.Log().Info("Remove Update.exe");
            FileInfo? fi = new FileInfo(Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)!, "..\\Update.exe"));
            if (fi.Exists)
            {
                fi.Delete();
            }
        }
        catch (Exception ex)
        {
            // A failed Update.exe removal is ignored; without a launcher at the destination the
            // launch stops.
            this.Log().Error(ex);
            if (!System.IO.File.Exists(launcherDestination))
            {
                return;
            }
        }
        this.Log().Info("Launch Telbezo.Launcher");
        // The path is quoted so spaces in the Downloads path do not split it.
        Process.Start("cmd.exe", "/C \"" + launcherDestination + "\"");
        // Shutdown runs on the application's dispatcher, whichever thread calls Launch.
        Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
    }
}
