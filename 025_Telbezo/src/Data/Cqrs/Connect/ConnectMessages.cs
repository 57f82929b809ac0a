namespace Telbezo.Data.Cqrs.Connect;

// The Cqrs roles of the connect messages (protos/cqrs/connect/connect.proto).

public sealed partial class GetOriginsQuery : IQueryMany<string> { }

public sealed partial class KickIndexUpdate : ICmd { }
