using Telbezo.Data;

namespace Telbezo.Common.Session;

/// <summary>
/// Ids of what the initial seed of a tenant creates: the seed subject (the set-up account) has
/// every permission and is left out of subject lists and merges.
/// </summary>
public static class InitialSeedHelper
{
    public static readonly Guid SubjectIdDaniel = new("00000000-0000-0000-0000-00000000da11");

    public static Uid SubjectUIdDaniel => SubjectIdDaniel.ToUidEx();
}
