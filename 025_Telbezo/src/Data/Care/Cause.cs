/*
 * Lists the reasons a care task occurs. Each member carries its lowercase proto name through
 * OriginalName, and the numbering starts at zero.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Care;

public enum Cause
{
    [OriginalName("no_cause")] NoCause = 0,
    [OriginalName("planed")] Planed = 1,
    [OriginalName("on_demand")] OnDemand = 2,
    [OriginalName("postponed")] Postponed = 3,
    [OriginalName("additional")] Additional = 4,
    [OriginalName("assignment")] Assignment = 5,
}
