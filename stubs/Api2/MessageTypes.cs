// Stand-in for api2: the protobuf messages it can read, by their type names.
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Telbezo.Data.Cqrs;

namespace Api2;

/// <summary>
/// Every message type of Telbezo.Common, looked up by the full name an Any's type_url ends with.
/// </summary>
public static class MessageTypes
{
    public static TypeRegistry Registry { get; } = TypeRegistry.FromMessages(Descriptors());

    private static IEnumerable<MessageDescriptor> Descriptors()
    {
        System.Type[] types;
        try { types = typeof(MessageContainer).Assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.OfType<System.Type>().ToArray(); }
        return types.Where(x => typeof(IMessage).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition)
            .Select(x => x.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as MessageDescriptor)
            .OfType<MessageDescriptor>();
    }

    /// <summary>
    /// The message packed in the Any; null when its type is unknown.
    /// </summary>
    public static IMessage? Unpack(Any any) =>
        Registry.Find(Any.GetTypeName(any.TypeUrl))?.Parser?.ParseFrom(any.Value);
}
