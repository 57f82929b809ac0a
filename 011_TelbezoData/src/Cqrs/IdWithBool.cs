/*
 * Pairs a Uid with a bool, and a Guid is converted through ToUidEx. == and != delegate to
 * object.Equals, so two null references compare equal.
 */
namespace Telbezo.Data.Cqrs;

using Google.Protobuf;

public sealed partial class IdWithBool : IIdWithValue<bool>
{
    public IdWithBool(Uid id, bool value)
    {
        this.Id = id;
        this.Value = value;
    }

    public IdWithBool(Guid id, bool value)
        : this(id.ToUidEx(), value)
    {
    }

    public static bool operator ==(IdWithBool left, IdWithBool right) => object.Equals(left, right);

    public static bool operator !=(IdWithBool left, IdWithBool right) => !(left == right);
}
