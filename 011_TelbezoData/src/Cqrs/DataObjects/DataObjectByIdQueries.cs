using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Cqrs.DataObjects;

/// <summary>
/// The stored subject text of one data object (VersionsBack: how many versions before the current
/// one).
/// </summary>
public sealed partial class DataObjectByIdQuery : IQueryMany<SubjectText>;

public sealed partial class DataObjectByIdsQuery : IQueryMany<SubjectText>;
