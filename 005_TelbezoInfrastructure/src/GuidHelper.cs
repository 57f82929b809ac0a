namespace Telbezo.Infrastructure;

/// <summary>
/// Creates ids for new objects.
/// </summary>
public static class GuidHelper
{
    /// <summary>
    /// Time-ordered (version 7), so ids created one after another also sort in that order.
    /// </summary>
    public static Guid New() => Guid.CreateVersion7();
}
