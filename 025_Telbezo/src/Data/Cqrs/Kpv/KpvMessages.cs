namespace Telbezo.Data.Cqrs.Kpv;

/// <summary>
/// The contributions of the period as export text of the tenant (006 ContributionsExportStrategy).
/// </summary>
public sealed partial class ExportContributionQuery : IQuery<string>;

/// <summary>
/// Calculates and stores the contributions of the query's period (006 ContributionsViewModel).
/// </summary>
public sealed partial class CalculateContributionCommand : ICmd;
