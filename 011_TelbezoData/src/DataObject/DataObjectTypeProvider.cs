using System.Collections.Concurrent;

namespace Telbezo.Data.DataObject;

/// <summary>
/// One shared instance of each data object type registry.
/// </summary>
public static class DataObjectTypeProvider
{
    private static readonly ConcurrentDictionary<Type, IDataObjectTypeRegistry> Instances = new();

    public static T GetInstance<T>() where T : IDataObjectTypeRegistry, new() =>
        (T)Instances.GetOrAdd(typeof(T), _ => new T());
}
