using System.Windows.Threading;

namespace Telbezo.Infrastructure;

/// <summary>
/// Runs an action on the dispatcher once the given delay (ms) has passed since the last Trigger,
/// so a burst of triggers runs it once.
/// </summary>
public class DispatcherDelay
{
    private readonly DispatcherTimer _timer;

    public DispatcherDelay(Action action, double milliseconds)
    {
        _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
        _timer.Tick += (_, _) =>
        {
            _timer.Stop();
            action();
        };
    }

    public void Trigger()
    {
        _timer.Stop();
        _timer.Start();
    }
}
