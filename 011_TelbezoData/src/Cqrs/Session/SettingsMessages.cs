namespace Telbezo.Data.Cqrs.Session;

// The Cqrs roles of the settings messages (protos/cqrs/session/session.proto).

public sealed partial class GetSettingsQuery : IQuery<GetSettingsResult> { }

public sealed partial class SetSettingsCommand : ICmd { }
