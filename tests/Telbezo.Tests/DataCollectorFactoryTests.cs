/*
 * Drives DataCollectorFactory with two stub Collectors under the keys "_T" and "RR" and a Coupler
 * that is returned only for the Collector type. The key lookup yields null for unknown keys, so
 * "note" gets no collector and keeps its value. Each known key's collector writes its text once
 * for the day, and the coupler links it to the other collectors the factory created.
 */
using Telbezo.Data;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Tests;

/// <summary>
/// The data collectors of a documentation: one per known key of the data collection, each set
/// once for the day, and coupled with the others by the couplers of its type.
/// </summary>
public class DataCollectorFactoryTests
{
    /// <summary>
    /// Calls counts SetValue so the test can prove each collector is set exactly once.
    /// </summary>
    private sealed class Collector(string value) : IDataCollector
    {
        public int Calls { get; private set; }
        public IDataCollector[] Partners { get; set; } = [];

        public void SetValue(IDictionary<string, string> dataCollection, string key, LocalDate date)
        {
            Calls++;
            // Writes the value with the date's day, e.g. "time 4" for 4 March 2024.
            dataCollection[key] = $"{value} {date.Day}";
        }
    }

    private sealed class Coupler : IDataCollectorsCoupler<Collector>
    {
        /// <summary>
        /// Partners leaves the collector itself out, so with two collectors "_T" gets just "RR".
        /// </summary>
        public void Couple(Collector collector, IEnumerable<IDataCollector> collectors) => collector.Partners = [.. collectors.Where(x => x != collector)];
        public void Couple(object collector, IEnumerable<IDataCollector> collectors) => Couple((Collector)collector, collectors);
    }

    [Fact]
    public void KnownKeysGetOneCollectorEachCoupledWithTheOthers()
    {
        var collectors = new Dictionary<string, Collector> { ["_T"] = new("time"), ["RR"] = new("blood pressure") };
        // Unknown keys map to null, which the factory must skip; the coupler lookup gives an empty
        // array for other types.
        var factory = new DataCollectorFactory(
            key => collectors.TryGetValue(key, out var c) ? c : null!,
            type => type == typeof(Collector) ? [new Coupler()] : []);
        var data = new Dictionary<string, string> { ["_T"] = "", ["RR"] = "", ["note"] = "x" };

        var created = factory.Create(new LocalDate(2024, 3, 4), data);

        Assert.Equal(2, created.Length);
        Assert.Equal("time 4", data["_T"]);
        Assert.Equal("blood pressure 4", data["RR"]);
        Assert.Equal("x", data["note"]);
        Assert.All(collectors.Values, c => Assert.Equal(1, c.Calls));
        Assert.Same(collectors["RR"], Assert.Single(collectors["_T"].Partners));
    }
}
