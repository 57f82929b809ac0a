/*
 * Protobuf-mapped text format choice; zero Default is what an unset field reads as.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Kpv;

public enum ContributionsTextFormat
{
    [OriginalName("Default")] Default = 0,

    [OriginalName("Short")] Short = 1
}
