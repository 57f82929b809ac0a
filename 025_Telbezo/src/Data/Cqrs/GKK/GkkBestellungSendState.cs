/*
 * Protobuf-mapped send state with Outbox and Archive; zero means no state was set.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.GKK;

public enum GkkBestellungSendState
{
    [OriginalName("GKK_BESTELLUNG_SEND_STATE_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("OUTBOX")] Outbox = 1,

    [OriginalName("ARCHIVE")] Archive = 2
}
