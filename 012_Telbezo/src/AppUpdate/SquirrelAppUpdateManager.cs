/*
 * Runs a Squirrel-based update against the given feed URL in the background and reports progress
 * through Status and an optional user-facing view model. The constructor captures the dispatcher
 * and, for a non-empty URL, starts the check. The check runs on the thread pool and applies any
 * release newer than this assembly; when the installed version merely differs from the assembly,
 * it falls back to a full install. The application restarts only when a VERSION file on the feed
 * names a newer version. Property notifications are marshalled to the captured dispatcher because
 * most status changes happen off the UI thread.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Squirrel;
using Squirrel.Sources;
using Telbezo.Infrastructure;
using Caliburn.Micro;
using Telbezo.Common;
using System.Threading.Tasks;
using System;

namespace Telbezo.AppUpdate;

public class SquirrelAppUpdateManager : NotifyPropertyChangedBase, IAppUpdateStrategy
{
    private AppUpdateStatus _status;
    public AppUpdateStatus Status
    {
        get => _status;
        // Only a real change notifies; Invoke blocks the pool thread until the UI thread has
        // raised the notification.
        private set
        {
            if (value != _status)
            {
                _status = value;
                _dispatcher.Invoke(() => NotifyOfPropertyChange(nameof(Status)));
            }
        }
    }
    private readonly string _updateUrl;
    private object? _interactionVm;
    public object? UserInteractionVM
    {
        get => _interactionVm;
        // Unlike Status, this notifies on every assignment, even of the same value.
        set
        {
            _interactionVm = value;
            _dispatcher.Invoke(() => NotifyOfPropertyChange(nameof(UserInteractionVM)));
        }
    }

    private readonly Dispatcher _dispatcher;
    private readonly HttpClientFileDownloader _fd;

    public SquirrelAppUpdateManager(string updateUrl)
    {
        _updateUrl = updateUrl;
        _dispatcher = Dispatcher.CurrentDispatcher;
        _fd = new HttpClientFileDownloader();
        // Not awaited; an empty URL instead marks the instance finished, so AppUpdateManager drops
        // it.
        if (!string.IsNullOrEmpty(_updateUrl))
        {
            CheckForUpdatesAsync();
        }
        else
        {
            Status = AppUpdateStatus.NoUpdateFound;
        }
    }

    /// <summary>
    /// True when Update.exe sits in the parent of the executing assembly's folder.
    /// </summary>
    public static bool IsSquirrelApplication()
    {
        return File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)!, "..\\Update.exe"));
    }

    /// <summary>
    /// Downloads the feed's VERSION text, strips byte order marks and zero-width spaces from both
    /// ends, and returns true only if the text parses as a SemanticVersion newer than
    /// currentVersion. A failed download, empty or unparsable text, or any exception gives false.
    /// </summary>
    private async Task<bool> IsRestartRequired(SemanticVersion currentVersion)
    {
        try
        {
            //is mandatory-update available?
            Uri feedUri = new Uri(new Uri(_updateUrl), "VERSION");
            string? version = null;
            await _fd.DownloadString(Telbezo.Common.StringExtensions.EnsureUri($"{_updateUrl}/VERSION"), null, null).ContinueWith(x =>
            {
                if (!x.IsCanceled && !x.IsFaulted && x.Result != null)
                {
                    // clean the result, as it could contain BOM (byte order mark) at the beginning, damaging the version string
                    version = x.Result.Trim('\ufeff', '\u200b');
                }
            });
            if (!string.IsNullOrEmpty(version))
            {
                if (SemanticVersion.TryParse(version, out SemanticVersion remoteVersion))
                {
                    // returns true, if the latest version is newer then the one used here
                    return currentVersion < remoteVersion;
                }
            }
        }
        catch (Exception exception)
        {
            // ignored
        }
        return false;
    }
    /// <summary>
    /// Static, so shared by every instance: only the first update or full-install error in the
    /// process is logged and resets Status, and later ones pass silently.
    /// </summary>
    private static bool _wasWarningSend;

    private async Task CheckForUpdatesAsync()
    {
        if (string.IsNullOrEmpty(_updateUrl))
        {
            this.Log().Warn("empty _updateUrl");
            return;
        }

        await Task.Run(async () =>
        {
            try
            {
                //lets wait a little a bit to settle current application
                await Task.Delay(100);

                // A new instance still holds the enum's default value here, so the first check
                // proceeds only if that default is NoUpdateFound or WaitForAnswer.
                if (Status == AppUpdateStatus.NoUpdateFound || Status == AppUpdateStatus.WaitForAnswer)
                {
                    using var updateManager = new UpdateManager(_updateUrl, "Telbezo");
                    await CheckForUpdatesAsync_internal(updateManager);
                }
            }
            catch (Exception ex)
            {
                this.Log().Warn("Fehler beim Update: "+ex.GetMsg());
            }
        });
    }

    private async Task CheckForUpdatesAsync_internal(UpdateManager updateManager)
    {
        if (updateManager == null)
        {
            this.Log().Warn("updateManager == null");
            return;
        }

        Status = AppUpdateStatus.Checking;

        this.Log().Debug("CheckForUpdates: " + _updateUrl);
        // Errors go to the handler, which on the first error in the process sets NoUpdateFound and
        // logs lock contention from another running instance at Debug and anything else at Warn.
        UpdateInfo updates = await updateManager.CheckForUpdate(false, SetProgress, UpdaterIntention.Update).HandleErrors(e =>
           {
               if (!_wasWarningSend)
               {
                   _wasWarningSend = true;
                   Status = AppUpdateStatus.NoUpdateFound;
                   var msg = e.GetMsg();
                   if (msg == "Couldn't acquire lock, is another instance running")
                   {
                       this.Log().Debug("Fehler beim Update 2: " + msg);
                   }
                   else
                   {
                       this.Log().Warn("Fehler beim Update 2: " + msg);
                   }
               }
               return true;
           });
        if (updates == null)
        {
            this.Log().Debug("updates == null");
            return;
        }

        this.Log().Debug($"CurrentlyInstalledVersion: {updateManager.CurrentlyInstalledVersion()}");
        this.Log().Debug($"ReleasesToApply: {string.Join(",", updates.ReleasesToApply.Select(x => $"{x.Filename} ({x.Version})"))}");

        var currentVersion = new SemanticVersion(GetType().Assembly.GetName().Version);
        // Example: assembly 1.4.0 with releases 1.4.0 and 1.5.0 takes this branch because 1.5.0 is
        // newer; with only 1.4.0 listed it falls to the installed-version check.
        if (updates.ReleasesToApply != null && updates.ReleasesToApply.Any(x => x.Version > currentVersion))
        {
            Status = AppUpdateStatus.Prepare;
            this.Log().Debug($"Update found: {updates.ReleasesToApply.Select(x => x.Version).Max()}");

            // check if restart is needed
            var isRestartRequired = await IsRestartRequired(currentVersion);
            if (isRestartRequired)
            {
                ShowInfoWait();
            }

            // On failure the continuation logs the error and clears the packages folder and empty
            // folders; reading x.Result then rethrows, so updateAppTask faults too and the catch
            // below only swallows it.
            var updateAppTask = updateManager.UpdateApp(SetProgress)
            .ContinueWith(x =>
            {
                if (x.IsFaulted)
                {
                    this.Log().Error(x.GetErrorMsg());

                    CleanupSquirrelPackagesDir();
                    RemoveEmptyDirs();
                }

                return x.Result;
            });

            try
            {
                await updateAppTask;
            }
            catch (Exception)
            {
                // already logged in the continuation
            }
            if (updateAppTask.IsFaulted)
            {
                Status = AppUpdateStatus.Error;
                return;
            }
            Status = AppUpdateStatus.Installed;
            this.Log().Debug($"Application has been updated: {updateAppTask.Result?.Version}");

            this.Log().Info("Update");

            RemoveEmptyDirs();
            // Status goes to NoUpdateFound before the restart, so the manager removes and disposes
            // this instance.
            if (isRestartRequired)
            {
                ShowInfoRestartNow();
                await Task.Delay(1000);
                Status = AppUpdateStatus.NoUpdateFound;
                UpdateManager.RestartApp();
            }
        }
        else if (updateManager.CurrentlyInstalledVersion() != currentVersion)
        {
            this.Log().Warn($"FullInstall: {updateManager.CurrentlyInstalledVersion()} vs. {currentVersion}");
            //bei Notfällen
            Status = AppUpdateStatus.Prepare;
            var fullInstallFailed = false;
            // Any failure reaches this handler; the flag, not the returned task, decides the
            // status below, and only the process's first failure resets Status and logs.
            await updateManager.FullInstall(true, SetProgress).HandleErrors(e =>
               {
                   fullInstallFailed = true;
                   if (!_wasWarningSend)
                   {
                       _wasWarningSend = true;
                       Status = AppUpdateStatus.NoUpdateFound;
                       this.Log().Warn("Fehler beim FullInstall: " + e.GetMsg());
                   }
                   return true;
               });
                // Installed is set only when FullInstall did not fail.
                if (!fullInstallFailed)
                {
                    Status = AppUpdateStatus.Installed;
                }
        }
        else
        {
            Status = AppUpdateStatus.NoUpdateFound;
            this.Log().Debug("No update found");
        }
    }

    /// <summary>
    /// Recursively deletes any folder named packages, compared ignoring case, directly under the
    /// parent of the executing assembly's folder.
    /// </summary>
    private void CleanupSquirrelPackagesDir()
    {
        this.Log().Warn("CleanupSquirrelPackagesDir");
        var assemblyLocationFullPath = Directory.GetParent(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!)!.FullName;
        foreach (var item in Directory.GetDirectories(assemblyLocationFullPath))
        {
            if (String.Equals(new DirectoryInfo(item).Name, "packages", StringComparison.CurrentCultureIgnoreCase))
            {
                Directory.Delete(item, true);
            }
        }
    }

    /// <summary>
    /// Deletes only direct subfolders of that same parent that hold no files and no subfolders;
    /// deeper empty folders stay.
    /// </summary>
    private void RemoveEmptyDirs()
    {
        var assemblyLocationFullPath = Directory.GetParent(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!)!.FullName;
        foreach (var item in Directory.GetDirectories(assemblyLocationFullPath))
        {
            if (Directory.GetFiles(item).Length == 0 && Directory.GetDirectories(item).Length == 0)
            {
                this.Log().Warn("RemoveEmptyDirs: "+ new DirectoryInfo(item).Name);
                Directory.Delete(item);
            }
        }

    }

    /// <summary>
    /// Progress reaches the UI only when the current view model is a UserInteractionViewModel, so
    /// without the wait notice it is only logged.
    /// </summary>
    private void SetProgress(int progress)
    {
        this.Log().Debug($"Update progress: {progress}");
        if (UserInteractionVM is UserInteractionViewModel vm)
        {
            _dispatcher.Invoke(() => vm.Progress = progress);
        }
    }
    private void ShowInfoWait()
    {
        UserInteractionVM = new UserInteractionViewModel(
            app: _updateUrl,
            message: "Eine neue Version wird eingespielt.\r\n\r\nBitte haben Sie etwas Geduld.\r\n\r\nAnschließend muss das Programm neu gestartet werden!",
            actionText: null,
            actionTask: null, null);
    }
    private void ShowInfoRestartNow()
    {
        UserInteractionVM = new UserInteractionViewModel(
            app: _updateUrl,
            message: "Das Programm wird nun neu gestartet!",
            actionText: null,
            actionTask: null, null);
    }
}
