/*
 * Pairs a Uid with a long number; a Guid overload converts the id before chaining.
 */
using System;

namespace Telbezo.Data.Cqrs;

public sealed partial class IdWithNumber : IIdWithValue<long>
{
    public IdWithNumber(Uid id, long value)
    {
        Id = id;
        Value = value;
    }

    public IdWithNumber(Guid id, long value) : this(id.ToUidEx(), value)
    {
    }

    /// <summary>
    /// == and != always agree, since != negates the same Equals call.
    /// </summary>
    public static bool operator ==(IdWithNumber left, IdWithNumber right) => Equals(left, right);

    public static bool operator !=(IdWithNumber left, IdWithNumber right) => !Equals(left, right);
};
