/*
 * Runs the main window: its title, its starting window state and its login flag, and the session
 * start and shutdown. The constructor subscribes to the session and authentication events and then
 * starts Init. Init sets the title, initialises the session and, after 300 ms, moves it to Login
 * on the captured dispatcher. Session state changes update IsLoggedIn and CanStartApp. Closing the
 * window moves the session to Close, logs out, and shuts the application down.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.Login;

namespace Telbezo;

public class ShellViewModel : Screen, IShell
{
  bool _isLoggedIn;
  WindowState _windowState;

  private readonly ISessionController _sessionController;
  private readonly IAuthenticationService _authenticationService;
  private readonly Func<LoginWithDeviceFlowViewModel> _lwdcFactory;

  public ShellViewModel(ShellComponentsContainer components, ISessionController sessionController, IAuthenticationService authenticationService, Func<Module.Login.LoginWithDeviceFlowViewModel> lwdcFactory)
  {
    this.Components = components;
    this._sessionController = sessionController;
    this._authenticationService = authenticationService;
    this._lwdcFactory = lwdcFactory;

    // Both sides must be strictly larger. A 2560×1440 screen starts Maximized, while a 3840×2160
    // screen starts Normal.
    var isLargeScreen = SystemParameters.PrimaryScreenWidth > 2560 && SystemParameters.PrimaryScreenHeight > 1440;

    this._windowState = isLargeScreen ? WindowState.Normal : WindowState.Maximized;

    // Either service may be null, so every later use is guarded.
    if(this._sessionController != null)
    {
      this._sessionController.OnStateChanged += this.SessionController_OnStateChanged;
    }
    if (this._authenticationService != null)
    {
      this._authenticationService.LoggedIn += this.AuthenticationService_LoggedInLoggedOut;
      this._authenticationService.LoggedOut += this.AuthenticationService_LoggedInLoggedOut;
    }
    this.Init();
  }

  public ShellComponentsContainer Components { get; }

  public bool IsLoggedIn
  {
    get { return this._isLoggedIn; }
    set { this.SetProperty(ref this._isLoggedIn, value, () => this.IsLoggedIn); }
  }

  public WindowState WindowState
  {
    get => this._windowState;
    set { this.SetProperty(ref this._windowState, value, () => this.WindowState); }
  }

  // https://stackoverflow.com/questions/27450974/what-is-the-best-way-to-implement-events-with-caliburn-micro-in-windows-universa
  private void AuthenticationService_LoggedInLoggedOut(object sender, EventArgs e)
  {
    // One handler serves both events, because SetTitle reads IsLoggedIn at call time.
    this.SetTitle();
  }

  private async Task SetTitle()
  {
    var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
    if (this._authenticationService?.IsLoggedIn ?? false)
    {
      var prinicipal = await this._authenticationService.GetPrincipal();
      this.DisplayName = $"Telbezo {prinicipal.Tenant} - {prinicipal.Identity!.Name} ({version.Major}.{version.Minor}.{version.Build})";
    }
    else
    {
      this.DisplayName = $"Telbezo ({version.Major}.{version.Minor}.{version.Build})";
    }
  }

  private async Task Init()
  {
    await this.SetTitle();
    if (this._sessionController != null)
    {
      await this._sessionController.Init();

      // The dispatcher is captured before the delay because the continuation runs on a pool
      // thread, and Invoke brings MoveTo back to it.
      var d = Dispatcher.CurrentDispatcher;
      Task.Delay(300).ContinueWith(x =>
        {
          d.Invoke(() => this._sessionController.MoveTo(SessionLevel.Login));
        });
    }
  }
  
  private void SessionController_OnStateChanged(object sender, EventArgs e)
  {
    // A null state counts as logged out.
    this.IsLoggedIn = this._sessionController.State.HasValue && this._sessionController.State.Value == SessionLevel.LoggedIn;
    // CanStartApp depends on State, so its change is raised by hand.
    this.NotifyOfPropertyChange("CanStartApp");
  }

  public void Fernwartung()
  {
    Process.Start("rundll32.exe", @"dfshim.dll,ShOpenVerbApplication https://remote.example/support/support.application");
  }

  /// <summary>
  /// Walks the tree depth-first and yields each match before its descendants, at every depth. A
  /// null root yields nothing.
  /// </summary>
  public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
  {
    if (depObj != null)
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
        if (child != null && child is T)
        {
          yield return (T)child;
        }
        foreach (T childOfChild in FindVisualChildren<T>(child))
        {
          yield return childOfChild;
        }
      }
    }
  }
  public void Help()
  {
    Infrastructure.ProcessHelper.OpenBrowser("https://help.example/");
  }

  public async Task StartApp()
  {
    // When no factory was injected, a null view model is passed on.
    var vm = this._lwdcFactory?.Invoke();
    await this.Components.DialogManager.ShowDialogAsync(vm, DialogResults.Ok);
  }

  /// <summary>
  /// A null State compares unequal, so the answer is false.
  /// </summary>
  public bool CanStartApp => this._sessionController.State == SessionLevel.LoggedIn;

  protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
  {
    // Deactivation without closing skips straight to the base call.
    if(close)
    {
      this.Log().Debug("OnDeactivate 1");
      this._sessionController?.MoveTo(SessionLevel.Close);
      if(this._authenticationService != null && this._authenticationService.IsLoggedIn)
      {
        await this._authenticationService.LogoutAsync();
      }
      this.Log().Debug("OnDeactivate 2");
    }

    this.Log().Debug("OnDeactivate 3");
    await base.OnDeactivateAsync(close, cancellationToken);
    if (close)
    {
      this.Log().Debug("OnDeactivate 4");
      // Shutdown runs only after the session move, the logout and the base deactivation have
      // finished.
      Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
    }
  }
}
