namespace Telbezo.Data.Cqrs.Flags;

/// <summary>
/// Answered per subject: its id and whether the flag is set.
/// </summary>
public sealed partial class IsFlagSetForSubject : IQueryMany<IdWithBool>;

/// <summary>
/// Answered per subject text carrying the flag: its id and the flag's value.
/// </summary>
public sealed partial class FindSubjectTextsWithFlag : IQueryMany<IdWithNumber>
{
    public FindSubjectTextsWithFlag(string flag) : this() => Flag = flag ?? string.Empty;
}

/// <summary>
/// Sets the flags of one subject text.
/// </summary>
public sealed partial class SetSubjectTextFlagCommand : ICmd;
