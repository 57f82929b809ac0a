namespace Telbezo.Data.Cqrs.Flags;

/// <summary>
/// Names of the flags set on a subject (IsFlagSetForSubject, SetSubjectFlagCommand).
/// </summary>
public static class SubjectFlagNames
{
    /// <summary>
    /// Set while the subject has notes not read yet.
    /// </summary>
    public const string NewNote = "NewNote";
}
