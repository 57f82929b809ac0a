/*
 * Holds one subject's report notes together with the two initials providers, the pinned note ids
 * and the principal, all set together by SetData. Until SetData runs, the note and pin arrays are
 * empty and the other members are null.
 */
using Telbezo.Common.Session;
using Telbezo.Data.Care;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes;

/// <summary>
/// The report notes shown beside the signing overview of a subject, with what is needed to show
/// who wrote them.
/// </summary>
public class SigningSubjectRNotesScope
{
    public Uid SubjectId { get; private set; }

    public IReadOnlyList<RNote> RNotes { get; private set; } = [];

    public Uid[] PinnedRNotes { get; private set; } = [];

    public IInformationProvider<string, Uid> SubjectTextInitialsProvider { get; private set; }

    public IInformationProvider<string, Uid> InitialProvider { get; private set; }

    public ITelbezoPrincipal Principal { get; private set; }

    public Task SetData(Uid subjectId, IEnumerable<RNote> rnotes, IInformationProvider<string, Uid> subjectTextInitialsProvider,
        IInformationProvider<string, Uid> initialProvider, Uid[] pinnedRNotes, ITelbezoPrincipal principal)
    {
        SubjectId = subjectId;
        // Takes a snapshot into an array, so later changes to the caller's sequence do not show
        // here. A null sequence gives no notes.
        RNotes = rnotes?.ToArray() ?? [];
        SubjectTextInitialsProvider = subjectTextInitialsProvider;
        InitialProvider = initialProvider;
        PinnedRNotes = pinnedRNotes ?? [];
        Principal = principal;
        // All work is synchronous, so an already completed task is returned.
        return Task.CompletedTask;
    }
}
