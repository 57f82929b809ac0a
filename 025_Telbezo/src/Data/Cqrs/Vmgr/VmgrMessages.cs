namespace Telbezo.Data.Cqrs.Vmgr;

// The Cqrs roles of the Vereinsmanager messages (protos/cqrs/vmgr/vmgr.proto).

public sealed partial class AccountQuery : IQueryMany<Account> { }

public sealed partial class AccountByNameQuery : IQueryMany<Account> { }

public sealed partial class AccountByApAdrIdQuery : IQuery<Account> { }
