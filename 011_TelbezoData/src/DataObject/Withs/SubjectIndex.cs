namespace Telbezo.Data.DataObject.Withs;

/// <summary>
/// Index types a subject is found by (the IndexType of the subject index queries).
/// </summary>
public static class SubjectIndexTypes
{
    public const string Identity = "Identity";
}

/// <summary>
/// One searchable value of a subject, of the given index type.
/// </summary>
public sealed record SubjectIndex(string IndexType, string Value);

/// <summary>
/// A label of a subject: its data object type, category and name.
/// </summary>
public sealed record Label(DataObjectType Type, string Category, string Name)
{
    public int LabelType => (int)Type;
}

/// <summary>
/// Membership of a subject in a group for a period.
/// </summary>
public sealed record SubjectGroup(Uid GroupId, LocalDate From, LocalDate To)
{
    public static SubjectGroup Create(Uid groupId, LocalDate from, LocalDate to) => new(groupId, from, to);
}
