namespace Telbezo.Data.Cqrs.GKK;

// The Cqrs roles of the ÖGK messages (protos/cqrs/gkk/gkk.proto).

public sealed partial class GetGkkNachrichtenQuery : IQuery<GetGkkNachrichtenResponse> { }

public sealed partial class GetGkkNachrichtQuery : IQuery<GetGkkNachrichtResponse> { }

public sealed partial class SetGkkNachrichtReadCommand : ICmd { }

public sealed partial class SetGkkNachrichtDoneCommand : ICmd { }

public sealed partial class InvokeGnvClientCommand : ICmd { }

public sealed partial class GetGkkBestellungSendStatusQuery : IQuery<GetGkkBestellungSendStatusResponse> { }

public sealed partial class SendGkkBestellungCommand : ICmd { }

public sealed partial class GetGkkVpNummerQuery : IQuery<string> { }

public sealed partial class GetArtikelListQuery : IQueryMany<string> { }
