using System.ComponentModel;
namespace Telbezo.Infrastructure;
/// <summary>
/// Progress states of one update strategy.
/// </summary>
public enum AppUpdateStatus
{
  None,
  CheckForUpdates,
  Downloading,
  Applying,
  WaitForRestart,
  WaitForUser,
  Error,
  Done,
  // The states under the names the update managers use; found / not found are states of their
  // own.
  NoUpdateFound,
  UpdateFound,
  Checking = CheckForUpdates,
  Prepare = Downloading,
  WaitForAnswer = WaitForUser,
  Installed = Done
}
public interface IAppUpdateManager : IDisposable
{
  IEnumerable<IAppUpdateStrategy> Strategies { get; }
  /// <summary>
  /// Registers a strategy factory with a check interval in minutes, optionally checking right away.
  /// </summary>
  void Register(Func<IAppUpdateStrategy> factory,
                int checkEveryXMinutes,
                bool checkOnRegister);
  void AddStrategy(IAppUpdateStrategy strategy);
}
public interface IAppUpdateStrategy : INotifyPropertyChanged
{
  AppUpdateStatus Status { get; }
  /// <summary>
  /// View model shown when the status needs user input.
  /// </summary>
  object UserInteractionVM { get; }
}
