/*
 * Protobuf-mapped list mode: tokens only, R-notes only, or both; the enum is not marked Flags.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Scopes.Care;

public enum DocumentationListMode
{
    [OriginalName("DOCUMENTATION_LIST_MODE_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("JUST_TOKENS")] JustTokens = 1,

    [OriginalName("JUST_R_NOTES")] JustRNotes = 2,

    [OriginalName("TOKENS_AND_R_NOTES")] TokensAndRNotes = 3
}
