using Telbezo.Data.Notes;

namespace Telbezo.Data.Cqrs.Notes;

public sealed partial class DropNoteCommand : ICmd;

public sealed partial class SetNewNoteFlagCommand : ICmd;

/// <summary>
/// My notes in the period, with their flags.
/// </summary>
public sealed partial class GetMyNotesQuery : IQuery<GetMyNotesResult>;

/// <summary>
/// The notes that tag one of the subjects in the period.
/// </summary>
public sealed partial class GetTagedNotesQuery : IQueryMany<GetNotesQueryResult>;

/// <summary>
/// The notes that address one of the subjects (@) in the period.
/// </summary>
public sealed partial class GetAtNotesQuery : IQueryMany<GetNotesQueryResult>;

public sealed partial class GetNoteCommentsQuery : IQueryMany<NoteComment>;
