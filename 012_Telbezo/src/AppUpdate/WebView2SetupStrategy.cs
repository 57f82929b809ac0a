/*
 * Decides once, in the constructor, whether the WebView2 runtime is present. A non-empty version
 * means NoUpdateFound. Otherwise the status is UpdateFound and a prompt is shown. The prompt's
 * action opens the setup address, and its cancel reports NoUpdateFound and drops the prompt.
 */
using Microsoft.Web.WebView2.Core;
using Telbezo.Common;
using Telbezo.Infrastructure;

namespace Telbezo.AppUpdate;

/// <summary>
/// Checks that the WebView2 runtime (login, PDF viewer, browser controls) is installed; when it is
/// missing, offers its installer at the given address.
/// </summary>
public class WebView2SetupStrategy : NotifyPropertyChangedBase, IAppUpdateStrategy
{
    private AppUpdateStatus _status = AppUpdateStatus.Checking;
    private object? _interactionVM;

    public WebView2SetupStrategy(string setupUrl)
    {
        string? version = null;
        // A lookup that throws is logged and treated as a missing runtime, since version stays
        // null.
        try
        {
            version = CoreWebView2Environment.GetAvailableBrowserVersionString();
        }
        catch (Exception ex)
        {
            this.Log().Error(ex);
        }

        if (!string.IsNullOrEmpty(version))
        {
            Status = AppUpdateStatus.NoUpdateFound;
            return;
        }

        Status = AppUpdateStatus.UpdateFound;
        UserInteractionVM = new UserInteractionViewModel(
            app: setupUrl,
            message: "Die WebView2-Laufzeit fehlt; sie wird für die Anmeldung gebraucht.",
            actionText: "herunterladen",
            actionTask: () => ProcessHelper.OpenBrowser(setupUrl),
            () =>
            {
                // Status changes before the prompt is cleared; each setter raises its own property
                // change.
                Status = AppUpdateStatus.NoUpdateFound;
                UserInteractionVM = null;
            });
    }

    public AppUpdateStatus Status
    {
        get => _status;
        private set => SetProperty(ref _status, value, () => Status);
    }

    public object? UserInteractionVM
    {
        get => _interactionVM;
        private set => SetProperty(ref _interactionVM, value, () => UserInteractionVM);
    }
}
