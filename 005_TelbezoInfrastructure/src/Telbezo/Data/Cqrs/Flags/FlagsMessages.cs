namespace Telbezo.Data.Cqrs.Flags;

/// <summary>
/// Answered per subject: its id and whether the flag is set.
/// </summary>
public sealed partial class IsFlagSetForSubject : IQueryMany<IdWithBool>;

/// <summary>
/// Sets the flags of one subject text.
/// </summary>
public sealed partial class SetSubjectTextFlagCommand : ICmd;
