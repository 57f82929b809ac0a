using System;

using Uid = Telbezo.Data.Uid;

namespace Telbezo.Infrastructure.Notes;

/// <summary>
/// Adds no behavior; the base class receives all arguments unchanged.
/// </summary>
public class NoteViewModel : NoteViewModelBase
{
    public NoteViewModel(
        Uid id,
        NoteViewModelDataFiller filler,
        INoteEditStrategy noteEditStrategy,
        NoteViewModelVisibilityChangedStrategy noteViewModelVisibilityChangedStrategy,
        Action<Uid> onDropped
    )
        : base(id, filler, noteEditStrategy, noteViewModelVisibilityChangedStrategy, onDropped)
    {
    }

    /// <summary>
    /// A note read once for its data (no editing, no visibility tracking).
    /// </summary>
    public NoteViewModel(Uid id) : this(id, null, null, null, null)
    {
    }
}
