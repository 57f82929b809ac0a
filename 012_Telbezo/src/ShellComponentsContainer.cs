/*
 * Groups the shell's services so the shell view model takes one dependency instead of many. The
 * dialog, busy, auto-logout and update services come through the constructor and can't change. The
 * object-typed slots are set by the container after construction, using the named registrations
 * set up in AutofacModule.
 */
using Autofac.Features.AttributeFilters;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Module.Login;

namespace Telbezo;

public class ShellComponentsContainer
{
  public ShellComponentsContainer(IDialogManager dialogManager, IIsBusyController isBusyController, AutoLogoutController autoLogoutController, IAppUpdateManager appUpdateManager)
  {
    this.DialogManager = dialogManager;
    this.IsBusyController = isBusyController;
    this.AutoLogoutController = autoLogoutController;
    this.AppUpdateManager = appUpdateManager;
  }

  // Name = "NavigationTabs", https://github.com/autofac/Autofac/wiki/Controlling-What-Gets-Injected
  // https://autofac.readthedocs.io/en/latest/resolve/named-services.html
  // https://github.com/autofac/Autofac/wiki/Named-and-Keyed-Services
  public object NavigationTabs { get; set; }
  /// <summary>
  /// Each of these is filled through property injection. An instance made outside the container
  /// leaves them null.
  /// </summary>
  public object NavigationQat { get; set; }
  public object NavigationScope { get; set; }
  /// <summary>
  /// Filled from the registration named "Decoration", not "Decorations".
  /// </summary>
  public object Decorations { get; set; }
  public object Display { get; set; }
  public object CurrentLeft { get; set; }
  public object CurrentTop { get; set; }
  /// <summary>
  /// The get-only members are set once in the constructor.
  /// </summary>
  public IDialogManager DialogManager { get; }
  public IIsBusyController IsBusyController { get; }
  public AutoLogoutController AutoLogoutController { get; }
  public IAppUpdateManager AppUpdateManager { get; }
}
