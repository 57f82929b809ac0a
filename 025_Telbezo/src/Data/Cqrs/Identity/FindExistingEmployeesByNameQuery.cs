namespace Telbezo.Data.Cqrs.Identity;

// The Cqrs role of FindExistingEmployeesByNameQuery (protos/cqrs/identity/identity.proto):
// answered with each employee found as subject id and name.
public sealed partial class FindExistingEmployeesByNameQuery : IQueryMany<IdWithText> { }
