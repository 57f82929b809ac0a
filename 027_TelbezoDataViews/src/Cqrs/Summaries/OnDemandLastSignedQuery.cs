namespace Telbezo.Data.Cqrs.Summaries;

/// <summary>
/// The hand-written half of OnDemandLastSignedQuery: answered with one OnDemandLastSignedResult.
/// </summary>
public sealed partial class OnDemandLastSignedQuery : IQuery<OnDemandLastSignedResult>
{
}
