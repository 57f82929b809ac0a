namespace Telbezo.Infrastructure;

/// <summary>
/// Ends dependents (child view models, observers, decorations) when their owner is closed,
/// through the deactivation strategy (Caliburn's by default).
/// </summary>
public class DeactivationHelper
{
    public static DeactivationHelper Instance { get; } = new();

    public IDeactivationStrategy Strategy { get; set; } = new CaliburnDeactivationStrategy();

    /// <summary>
    /// Not awaited: a failure is logged by the strategy.
    /// </summary>
    public void Deactivate(object instance) => _ = Strategy.Deactivate(instance);
}
