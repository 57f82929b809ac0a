/*
 * Protobuf-mapped care allowance levels L1 to L7 numbered 1 to 7, then Any 9, Unknown 88 and None
 * 99. The numbers are not contiguous, so level arithmetic breaks past L7.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

public enum CareAllowance
{
    [OriginalName("undefined_allowance")] UndefinedAllowance = 0,

    [OriginalName("L1")] L1 = 1,

    [OriginalName("L2")] L2 = 2,

    [OriginalName("L3")] L3 = 3,

    [OriginalName("L4")] L4 = 4,

    [OriginalName("L5")] L5 = 5,

    [OriginalName("L6")] L6 = 6,

    [OriginalName("L7")] L7 = 7,

    [OriginalName("any")] Any = 9,

    [OriginalName("unknown")] Unknown = 88,

    [OriginalName("none")] None = 99
}
