using Telbezo.Data.DataObject;

namespace Telbezo.Data.Cqrs.References;

// The hand-written halves of the form reference queries: what each answers.

public sealed partial class GetFormReferencesOfReasonsQuery : IQueryMany<GetFormReferencesResult>
{
}

public sealed partial class GetFormReferencesOfFormTypeQuery : IQueryMany<GetFormReferencesResult>
{
}

public sealed partial class GetFormReferencesOfObjectIdQuery : IQueryMany<GetFormReferencesResult>
{
}

public sealed partial class GetDataObjectsOfFormReferenceQuery : IQueryMany<IDataObject>
{
}

public sealed partial class GetSubjectTextIdsOfFormReferenceQuery : IQueryMany<Uid>
{
}

/// <summary>
/// The subject texts holding forms of the types, of a branch or a group.
/// </summary>
public sealed partial class GetSubjectTextIdsOfFormForManyReferenceQuery : IQueryMany<Uid>
{
}
