using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Notes;

namespace Telbezo.Infrastructure.Notes;

/// <summary>
/// Async note actions: create a note for a date, with optional subject-id arrays defaulting to
/// null, edit it, comment on it, or drop it.
/// </summary>
public interface INoteEditStrategy
{
    Task<Note> Create(LocalDate date, Uid[] subjectIdsAt = null,
        Uid[] subjectIdsTagged = null);

    Task<Note> Edit(Uid noteId);

    Task<NoteComment> AddComment(Uid noteId);

    Task Drop(Uid noteId);
}
