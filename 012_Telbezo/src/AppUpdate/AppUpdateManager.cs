/*
 * Tracks the update strategies that are still in progress and drops each one once its Status
 * becomes NoUpdateFound. AddStrategy skips null and already finished strategies; otherwise it
 * hooks PropertyChanged and adds the strategy to an observable collection that Strategies exposes
 * read-only. Every later property change rechecks the status, and a finished strategy is
 * unsubscribed, removed and disposed. Register feeds AddStrategy from a factory, at once, on a
 * DispatcherTimer or both, so a null factory result is simply ignored. Dispose stops all timers
 * and disposes the strategies still held.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Threading;
using Telbezo.Infrastructure;

namespace Telbezo.AppUpdate;

public class AppUpdateManager : IAppUpdateManager, IDisposable
{
    /// <summary>
    /// Each read wraps the live collection, so bound views see later adds and removals.
    /// </summary>
    public IEnumerable<IAppUpdateStrategy> Strategies => new ReadOnlyObservableCollection<IAppUpdateStrategy>(_currentStrategies);
    private readonly ObservableCollection<IAppUpdateStrategy> _currentStrategies = [];
    private readonly List<DispatcherTimer> _timers = [];

    public void AddStrategy(IAppUpdateStrategy? strategy)
    {
        if (strategy is null)
        {
            return;
        }

        if (!RemoveStrategy(strategy))
        {
            strategy.PropertyChanged += Strategy_PropertyChanged;
            _currentStrategies.Add(strategy);
        }
    }

    public void Register(Func<IAppUpdateStrategy> factory, int checkEveryXMinutes, bool checkOnRegister)
    {
        if (checkEveryXMinutes > 0)
        {
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMinutes(checkEveryXMinutes);
            // Each tick builds a fresh strategy, and ticks run on the dispatcher of the thread
            // that called Register.
            timer.Tick += (_, _) => AddStrategy(factory());
            timer.Start();
            _timers.Add(timer);
        }

        if (checkOnRegister)
        {
            AddStrategy(factory());
        }
    }

    public void Dispose()
    {
        foreach (var timer in _timers)
        {
            timer.Stop();
        }
        _timers.Clear();
        
        foreach (var appUpdateStrategy in _currentStrategies)
        {
            if (appUpdateStrategy is IDisposable d)
            {
                d.Dispose();
            }
        }
    }

    private void Strategy_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is IAppUpdateStrategy stratgey)
        {
            RemoveStrategyIfFinished(stratgey);
        }
    }

    private void RemoveStrategyIfFinished(IAppUpdateStrategy? strategy)
    {
        if (strategy is null)
        {
            return;
        }

        if (RemoveStrategy(strategy))
        {
            strategy.PropertyChanged -= Strategy_PropertyChanged;
            _currentStrategies.Remove(strategy);
            if (strategy is IDisposable d)
            {
                d.Dispose();
            }
        }
    }

    /// <summary>
    /// True only for NoUpdateFound; Error, Installed and every other status keep a strategy in the
    /// collection.
    /// </summary>
    private bool RemoveStrategy(IAppUpdateStrategy strategy)
    {
        return strategy.Status is AppUpdateStatus.NoUpdateFound;
    }
}
