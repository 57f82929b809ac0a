using System.Collections.Concurrent;

namespace Telbezo.Infrastructure;

/// <summary>
/// Counts how often the client's features are used, by name (e.g. a command method).
/// </summary>
public class ApplicationStatistics
{
    public static ApplicationStatistics Instance { get; } = new();

    private readonly ConcurrentDictionary<string, int> _ticks = new();

    public void AddTick(string name) => _ticks.AddOrUpdate(name, 1, (_, n) => n + 1);

}
