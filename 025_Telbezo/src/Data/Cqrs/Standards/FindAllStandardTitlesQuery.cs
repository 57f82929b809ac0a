namespace Telbezo.Data.Cqrs.Standards;

/// <summary>
/// All standard titles at once, as id and title pairs.
/// </summary>
public sealed partial class FindAllStandardTitlesQuery : IQueryMany<IdWithText>;
