using System.Diagnostics;

namespace Telbezo.Common;

/// <summary>
/// Times the start of the program: each lap is logged with the time since the stopwatch started
/// (at the first use, e.g. App's static constructor).
/// </summary>
public sealed class ApplicationStopwatch
{
    public static ApplicationStopwatch Instance { get; } = new();

    private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

    public static class LapNames
    {
        public const string Zero = nameof(Zero);
    }

    public TimeSpan SetLap(string name)
    {
        var elapsed = _stopwatch.Elapsed;
        this.Log().Debug($"Lap {name}: {elapsed.TotalMilliseconds:0} ms");
        return elapsed;
    }
}
