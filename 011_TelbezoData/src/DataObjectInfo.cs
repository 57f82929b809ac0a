using System.Reflection;

namespace Telbezo.Data;

public sealed partial class DataObjectInfo
{
    public DataObjectInfo(DataObjectType type, string? name) : this()
    {
        Type = type;
        Name = name ?? string.Empty;
    }

    /// <summary>
    /// The kind of a data object type; the name tells apart types of one kind (forms, settings).
    /// </summary>
    public static DataObjectInfo Create(DataObjectType type, string? name = null) => new(type, name);

    /// <summary>
    /// Two infos are equal when type and name are (callers compare the registered DoInfo with one
    /// created or read elsewhere).
    /// </summary>
    public static bool operator ==(DataObjectInfo? left, DataObjectInfo? right) => Equals(left, right);
    public static bool operator !=(DataObjectInfo? left, DataObjectInfo? right) => !Equals(left, right);

    /// <summary>
    /// The DoInfo a data object type declares as public static field or property; null when it
    /// declares none.
    /// </summary>
    public static DataObjectInfo? FromType(Type type)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        return type?.GetField("DoInfo", flags)?.GetValue(null) as DataObjectInfo
               ?? type?.GetProperty("DoInfo", flags)?.GetValue(null) as DataObjectInfo;
    }
}
