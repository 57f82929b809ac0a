/*
 * Builds a flag command for a subject; a null name is stored as empty, since protobuf strings
 * reject null.
 */
namespace Telbezo.Data.Cqrs.Flags;

public sealed partial class SetSubjectFlagCommand : ICmd
{
    /// <summary>
    /// Value 0 clears the flag.
    /// </summary>
    public SetSubjectFlagCommand(Uid subjectId, string name, int value = 0) : this()
    {
        SubjectId = subjectId;
        Name = name ?? string.Empty;
        Value = value;
    }
}
