using System.Windows.Input;
using System.Windows.Threading;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Login;

/// <summary>
/// Once enabled (for users who may log out), signs the user out after IdleTime without keyboard or
/// mouse input. Enable runs on the UI thread.
/// </summary>
public class AutoLogoutController
{
    public static readonly TimeSpan IdleTime = TimeSpan.FromMinutes(30);

    private readonly Lazy<ILogoutStrategy> _logoutStrategy;
    private DispatcherTimer? _timer;
    private DateTime _lastInput = DateTime.Now;

    public AutoLogoutController(Lazy<ILogoutStrategy> logoutStrategy) => _logoutStrategy = logoutStrategy;

    public void Enable()
    {
        if (_timer != null)
            return;

        _lastInput = DateTime.Now;
        InputManager.Current.PreProcessInput += (_, _) => _lastInput = DateTime.Now;
        _timer = new DispatcherTimer { Interval = TimeSpan.FromMinutes(1) };
        _timer.Tick += async (_, _) =>
        {
            if (DateTime.Now - _lastInput < IdleTime)
                return;
            _timer.Stop();
            await _logoutStrategy.Value.Logout();
        };
        _timer.Start();
    }
}
