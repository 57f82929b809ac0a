/*
 * Protobuf-mapped message direction, outgoing 1 or incoming 2; zero Unspecified means neither was
 * set.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.GKK;

public enum GkkNachrichtType
{
    [OriginalName("GKK_NACHRICHT_TYPE_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("NACHRICHT_OUT")] NachrichtOut = 1,

    [OriginalName("NACHRICHT_IN")] NachrichtIn = 2
}
