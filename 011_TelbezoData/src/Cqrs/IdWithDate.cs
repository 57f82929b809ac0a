/*
 * Pairs a Uid with a LocalDate; the Guid and DateTime overloads convert both arguments, then chain
 * to the Uid constructor.
 */
using System;

namespace Telbezo.Data.Cqrs;

public sealed partial class IdWithDate : IIdWithValue<LocalDate>
{
    public IdWithDate(Uid id, LocalDate value)
    {
        Id = id;
        Value = value;
    }

    public IdWithDate(Guid id, DateTime value) : this(id.ToUidEx(), new LocalDate(value))
    {
    }

    public IdWithDate(Guid? id, DateTime value) : this(id.ToUidEx(), new LocalDate(value))
    {
    }

    /// <summary>
    /// Static object.Equals handles nulls: two nulls are equal, and a single null is not.
    /// </summary>
    public static bool operator ==(IdWithDate left, IdWithDate right) => Equals(left, right);

    public static bool operator !=(IdWithDate left, IdWithDate right) => !Equals(left, right);
};
