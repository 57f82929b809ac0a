namespace Telbezo.Server.Components.DataCollectors;

/// <summary> Resolves the type of an IDataCollectorComponent by its DataCollector key
/// </summary>
public class DataCollectorTypeResolver
{
    private readonly Func <string, Type?> _resolver;

    public DataCollectorTypeResolver (Func <string, Type?> resolver)
    {
        _resolver = resolver;
    }

    public Type? ResolveType (string key)
    {
        // Returning null means no component type exists for the key.
        return _resolver?.Invoke(key);
    }
}
