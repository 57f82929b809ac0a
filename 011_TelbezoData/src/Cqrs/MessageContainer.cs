/*
 * Pack turns each value into a protobuf message and stores its bytes, and UnpackMany turns them
 * back through MessagePacking.FromBytes. FromBytes chooses a parser by the requested type, or else
 * by TypeUrl. Parsers looked up by TypeUrl are found by a search of the loaded assemblies and kept
 * in one shared static cache. QueryExtensions packs and unpacks through the query object, so the
 * element type comes from the query's interface. A result that is not a MessageContainer unpacks
 * to empty or default.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Telbezo.Common;

namespace Telbezo.Data.Cqrs;

/// <summary>
/// The answer to a query: the packed messages of one type (TypeUrl) or an error. Plain values
/// (string, numbers, bool, byte[]) travel in the protobuf wrapper messages.
/// </summary>
public sealed partial class MessageContainer : IQueryResult
{
    /// <summary>
    /// Success needs both a clear flag and an empty message, as for CommandResult.
    /// </summary>
    public bool IsSuccess => !IsError && string.IsNullOrEmpty(ErrorMessage);

    public static MessageContainer CreateError(Exception e) => CreateError(e.GetMsg());

    /// <summary>
    /// A null message is stored as empty; IsError alone already makes IsSuccess false.
    /// </summary>
    public static MessageContainer CreateError(string errorMessage) => new()
    {
        IsError = true,
        ErrorMessage = errorMessage ?? string.Empty,
    };

    public static MessageContainer Pack<T>(IEnumerable<T> values)
    {
        var result = new MessageContainer();
        // A null sequence packs to an empty container, and null items are skipped because
        // ToMessage returns null for them.
        foreach (var v in values ?? [])
        {
            var message = MessagePacking.ToMessage(v);
            if (message == null) continue;
            // Each value overwrites TypeUrl, so it names the type of the last packed value; e.g.
            // Pack(new[] { "a", "b" }) gives two StringValue byte strings and
            // "type.googleapis.com/google.protobuf.StringValue".
            result.TypeUrl = "type.googleapis.com/" + message.Descriptor.FullName;
            result.Values.Add(message.ToByteString());
        }

        return result;
    }

    /// <summary>
    /// The values as T; an error or empty container gives an empty array.
    /// </summary>
    public T[] UnpackMany<T>()
    {
        if (IsError || Values.Count == 0) return [];
        return Values.Select(v => MessagePacking.FromBytes<T>(TypeUrl, v)).ToArray();
    }

    /// <summary>
    /// The first value as T; default when there is none.
    /// </summary>
    public T? UnpackOne<T>() => UnpackMany<T>().FirstOrDefault();
}

internal static class MessagePacking
{
    /// <summary>
    /// Shared by all threads; a url that found no type is stored as null too, so later lookups of
    /// it skip the search and fail at once.
    /// </summary>
    private static readonly ConcurrentDictionary<string, MessageParser?> Parsers = new();

    /// <summary>
    /// Other types, such as uint or float, throw NotSupportedException, so Pack fails on them
    /// rather than dropping them.
    /// </summary>
    public static IMessage? ToMessage<T>(T value) => value switch
    {
        null => null,
        IMessage m => m,
        string s => new StringValue { Value = s },
        bool b => new BoolValue { Value = b },
        int i => new Int32Value { Value = i },
        long l => new Int64Value { Value = l },
        double d => new DoubleValue { Value = d },
        byte[] bytes => new BytesValue { Value = ByteString.CopyFrom(bytes) },
        _ => throw new NotSupportedException($"{typeof(T).Name} cannot be packed into a MessageContainer"),
    };

    public static T FromBytes<T>(string typeUrl, ByteString data)
    {
        var t = typeof(T);
        // Plain types are chosen by T alone, so TypeUrl is not read for them.
        if (t == typeof(string)) return (T)(object)StringValue.Parser.ParseFrom(data).Value;
        if (t == typeof(bool)) return (T)(object)BoolValue.Parser.ParseFrom(data).Value;
        if (t == typeof(int)) return (T)(object)Int32Value.Parser.ParseFrom(data).Value;
        if (t == typeof(long)) return (T)(object)Int64Value.Parser.ParseFrom(data).Value;
        if (t == typeof(double)) return (T)(object)DoubleValue.Parser.ParseFrom(data).Value;
        if (t == typeof(byte[])) return (T)(object)BytesValue.Parser.ParseFrom(data).Value.ToByteArray();
        // A concrete message T uses its own static Parser; an interface or abstract T falls back
        // to the type named by TypeUrl, and the cast below then throws if that type is not a T.
        var parser = typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
            ? ParserOf(t)
            : ParserOf(typeUrl);
        if (parser == null) throw new InvalidOperationException($"no message type for {typeUrl}");
        return (T)(object)parser.ParseFrom(data);
    }

    private static MessageParser? ParserOf(System.Type t) =>
        t.GetProperty("Parser", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as MessageParser;

    /// <summary>
    /// Looks the message type up by its full protobuf name among the loaded assemblies.
    /// </summary>
    private static MessageParser? ParserOf(string typeUrl) => Parsers.GetOrAdd(typeUrl, url =>
    {
        // The protobuf full name is the part after the last '/', e.g.
        // "type.googleapis.com/pkg.Msg" gives "pkg.Msg".
        var name = url[(url.LastIndexOf('/') + 1)..];
        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            System.Type[] types;
            // An assembly that cannot load all its types still offers the ones that did load;
            // OfType drops the null slots.
            try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.OfType<System.Type>().ToArray(); }
            foreach (var type in types.Where(x => typeof(IMessage).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition))
            {
                var descriptor = type.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                    as Google.Protobuf.Reflection.MessageDescriptor;
                if (descriptor?.FullName == name) return ParserOf(type);
            }
        }

        return null;
    });
}

public static class QueryExtensions
{
    /// <summary>
    /// The overloads typed by IQueryMany&lt;T&gt; or IQuery&lt;T&gt; take T from the query; the Ex
    /// forms let a caller name T for an untyped IQuery.
    /// </summary>
    public static T[] UnpackMany<T>(this IQueryMany<T> query, IQueryResult result) =>
        (result as MessageContainer)?.UnpackMany<T>() ?? [];

    public static T[] UnpackMany<T>(this IQueryResult result) =>
        (result as MessageContainer)?.UnpackMany<T>() ?? [];

    public static T? UnpackOne<T>(this IQueryResult result) =>
        result is MessageContainer c ? c.UnpackOne<T>() : default;

    public static T? UnpackOne<T>(this IQuery<T> query, IQueryResult result) =>
        result is MessageContainer c ? c.UnpackOne<T>() : default;

    public static T[] UnpackManyEx<T>(this IQuery query, IQueryResult result) =>
        (result as MessageContainer)?.UnpackMany<T>() ?? [];

    public static T? UnpackOneEx<T>(this IQuery query, IQueryResult result) =>
        result is MessageContainer c ? c.UnpackOne<T>() : default;

    public static MessageContainer PackMany<T>(this IQueryMany<T> query, IEnumerable<T> values) =>
        MessageContainer.Pack(values);

    /// <summary>
    /// A null value packs to an empty container, which UnpackOne reads back as default.
    /// </summary>
    public static MessageContainer PackOne<T>(this IQuery<T> query, T value) =>
        MessageContainer.Pack([value]);
}

/// <summary>
/// A pair of subject id and value, as the IdWith* messages carry it.
/// </summary>
public interface IIdWithValue<T>
{
    Uid Id { get; }
    T Value { get; }
}
