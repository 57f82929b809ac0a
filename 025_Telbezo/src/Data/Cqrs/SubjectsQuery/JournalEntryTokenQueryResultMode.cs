/*
 * A protobuf-mapped filter for journal-entry token query results: all subjects, only subjects with
 * tokens, or only subjects without them, with zero as Unspecified.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.SubjectsQuery;

public enum JournalEntryTokenQueryResultMode
{
    [OriginalName("JOURNAL_ENTRY_TOKEN_QUERY_RESULT_MODE_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("ALL")] All = 1,

    [OriginalName("ONLY_SUBJECTS_WITH_TOKENS")]
    OnlySubjectsWithTokens = 2,

    [OriginalName("ONLY_SUBJECTS_WITHOUT_TOKENS")]
    OnlySubjectsWithoutTokens = 3
}
