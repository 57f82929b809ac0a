using Telbezo.Data.Care;

namespace Telbezo.Data.Scopes.Care;

/// <summary>
/// The hand-written half of RNoteScope: a report note in the documentation list.
/// </summary>
public sealed partial class RNoteScope
{
    public static RNoteScope Create(RNote rnote, bool isPinned, string owner) =>
        new() { RNote = rnote, IsPinned = isPinned, Owner = owner ?? string.Empty };
}
