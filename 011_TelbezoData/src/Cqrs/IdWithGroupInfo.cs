/*
 * Pairs a Uid with a GroupInfo; the Guid overload converts only the id and passes the GroupInfo
 * through.
 */
using System;

namespace Telbezo.Data.Cqrs;

public sealed partial class IdWithGroupInfo : IIdWithValue<GroupInfo>
{
    public IdWithGroupInfo(Uid id, GroupInfo value)
    {
        Id = id;
        Value = value;
    }

    public IdWithGroupInfo(Guid id, GroupInfo value) : this(id.ToUidEx(), value)
    {
    }

    /// <summary>
    /// Once both sides are non-null, the operators defer to the instance Equals.
    /// </summary>
    public static bool operator ==(IdWithGroupInfo left, IdWithGroupInfo right) => Equals(left, right);

    public static bool operator !=(IdWithGroupInfo left, IdWithGroupInfo right) => !Equals(left, right);
};
