namespace Telbezo.Infrastructure;

public static class GuidHelper
{
    /// <summary>
    /// A new id; time-ordered (version 7), so ids made later sort later.
    /// </summary>
    public static Guid New() => Guid.CreateVersion7();
}
