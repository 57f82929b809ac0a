using Google.Protobuf;

namespace Telbezo.Data;

/// <summary>
/// A Uid carries a Guid as its 16 bytes; an Id of any other length reads as Guid.Empty.
/// </summary>
public sealed partial class Uid : IComparable<Uid>, IComparable
{
    /// <summary>
    /// A new instance on every get, so changing it never changes other callers' Empty.
    /// </summary>
    public static Uid Empty => Guid.Empty.ToUidEx();

    public static Uid NewGuid() => Guid.NewGuid().ToUidEx();

    public static Uid Parse(string s) => Guid.Parse(s).ToUidEx();

    public static bool TryParse(string? s, out Uid uid)
    {
        var ok = Guid.TryParse(s, out var g);
        uid = ok ? g.ToUidEx() : null!;
        return ok;
    }

    public Guid ToGuid() => Id.Length == 16 ? new Guid(Id.Span) : Guid.Empty;

    /// <summary>
    /// Value equality, as the generated Equals; two nulls are equal.
    /// </summary>
    public static bool operator ==(Uid? left, Uid? right) => Equals(left, right);

    public static bool operator !=(Uid? left, Uid? right) => !Equals(left, right);

    /// <summary>
    /// Uids order as their Guids (SigningSubjectExtensions.MergePTasks sorts tasks by id); null first.
    /// </summary>
    public int CompareTo(Uid? other) => other is null ? 1 : ToGuid().CompareTo(other.ToGuid());

    public int CompareTo(object? obj) => CompareTo(obj as Uid);
}

public static class UidExtensions
{
    public static Uid ToUidEx(this Guid guid) => new() { Id = ByteString.CopyFrom(guid.ToByteArray()) };

    public static Uid? ToUidEx(this Guid? guid) => guid?.ToUidEx();

    public static Guid? ToGuidEx(this Uid? uid) => uid?.ToGuid();

    /// <summary>
    /// Null becomes Guid.Empty.
    /// </summary>
    public static Guid ToGuidEx2(this Uid? uid) => uid?.ToGuid() ?? Guid.Empty;

    /// <summary>
    /// Null becomes an empty string; otherwise the Guid's "D" form.
    /// </summary>
    public static string ToGuidString(this Uid? uid) => uid == null ? string.Empty : uid.ToGuid().ToString();

    /// <summary>
    /// Null, no bytes and the empty Guid all count as empty.
    /// </summary>
    public static bool IsNullOrEmpty(this Uid? uid) => uid == null || uid.Id.IsEmpty || uid.ToGuid() == Guid.Empty;
}
