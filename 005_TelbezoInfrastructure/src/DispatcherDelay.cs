using System.Windows.Threading;

namespace Telbezo.Infrastructure;

/// <summary>
/// Runs an action on the dispatcher once the given milliseconds have passed since the last
/// Trigger: a burst of triggers (e.g. property changes while typing) runs it once.
/// </summary>
public class DispatcherDelay
{
    private readonly Action _action;
    private readonly DispatcherTimer _timer;

    public DispatcherDelay(Action action, double milliseconds)
    {
        _action = action;
        _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
        _timer.Tick += (_, _) =>
        {
            _timer.Stop();
            _action();
        };
    }

    public void Trigger()
    {
        _timer.Stop();
        _timer.Start();
    }
}
