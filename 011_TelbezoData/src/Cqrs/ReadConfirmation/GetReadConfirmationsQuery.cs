namespace Telbezo.Data.Cqrs.ReadConfirmation;

/// <summary>
/// Who confirmed reading which version of the subject texts.
/// </summary>
public sealed partial class GetReadConfirmationsQuery : IQueryMany<GetReadConfirmationsResult>;
