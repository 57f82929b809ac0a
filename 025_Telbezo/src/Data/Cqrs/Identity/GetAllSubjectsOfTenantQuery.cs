namespace Telbezo.Data.Cqrs.Identity;

// The Cqrs role of GetAllSubjectsOfTenantQuery (protos/cqrs/identity/identity.proto): answered
// with the subject ids as texts.
public sealed partial class GetAllSubjectsOfTenantQuery : IQueryMany<string> { }
