namespace Telbezo.Common;

public static class TypeExtensions
{
    /// <summary>
    /// True when the type is the interface itself or implements it; a null type implements
    /// nothing.
    /// </summary>
    public static bool ImplementsInterface(this Type? type, Type interfaceType) =>
        type != null && (type == interfaceType || type.GetInterfaces().Contains(interfaceType));

    /// <summary>
    /// The default value of the type: a new zero value for value types, null otherwise.
    /// </summary>
    public static object? GetDefault(this Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
}
