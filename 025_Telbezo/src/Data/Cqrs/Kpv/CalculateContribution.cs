using Telbezo.Data.Kpv;

namespace Telbezo.Data.Cqrs.Kpv;

/// <summary>
/// The contributions of the period as calculated now (006 ContributionsViewModel).
/// </summary>
public sealed partial class CalculateContributionQuery : IQueryMany<Contributions>;
