namespace Telbezo.Common.Composition;

/// <summary>
/// Resolves registered services outside constructor injection.
/// </summary>
public interface ICompositionProvider
{
    T GetInstance<T>();

    object? GetInstance(Type type, string? contractName = null);

    IEnumerable<object> GetInstances(Type type, string? contractName = null);
}

/// <summary>
/// Process-wide registry of application services, keyed by type; the program sets its
/// ICompositionProvider here at start-up.
/// </summary>
public class TdAppContext
{
    public static TdAppContext Instance { get; } = new();

    private readonly Dictionary<Type, object> _items = new();

    public void Set<T>(T value) where T : class
    {
        lock (_items) _items[typeof(T)] = value;
    }

    /// <summary>
    /// Throws when nothing was set for T.
    /// </summary>
    public T Get<T>() where T : class
    {
        lock (_items)
        {
            return _items.TryGetValue(typeof(T), out var v)
                ? (T)v
                : throw new InvalidOperationException($"{typeof(T).Name} is not set in TdAppContext");
        }
    }
}
