namespace Telbezo.Data.Cqrs;

public sealed partial class IdWithText : IIdWithValue<string>
{
    /// <summary>
    /// A null text is kept as empty, since protobuf strings reject null.
    /// </summary>
    public IdWithText(Uid id, string value)
    {
        Id = id;
        Value = value ?? string.Empty;
    }
}
