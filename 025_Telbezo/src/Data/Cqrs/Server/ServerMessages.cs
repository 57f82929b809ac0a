namespace Telbezo.Data.Cqrs.Server;

// The Cqrs roles of protos/cqrs/server/server.proto.

public sealed partial class ServerInfoQuery : IQuery<string> { }

public sealed partial class RaiseExceptionCommand : ICmd { }
