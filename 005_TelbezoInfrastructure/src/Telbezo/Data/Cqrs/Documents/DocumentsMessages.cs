namespace Telbezo.Data.Cqrs.Documents;

// The documents queries and commands the desktop client sends, with what answers them.

public sealed partial class GetDocumentQuery : IQuery<GetDocumentResult>;

public sealed partial class GetDescriptionQuery : IQuery<GetDescriptionResult>;

/// <summary>
/// Answered by the documents found: their id and, as number, their DocumentType.
/// </summary>
public sealed partial class FindDocumentQuery : IQueryMany<IdWithNumber>;

public sealed partial class DeleteDocumentCommand : ICmd;

public sealed partial class CreateMagicLinkForDocumentCommand : ICmd;
