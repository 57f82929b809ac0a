namespace Telbezo.Common;

/// <summary>
/// Tells whether a feature is switched on (for the signed-in user, by policy, by build).
/// </summary>
public interface IFeatureToggle
{
    Task<bool> IsEnabled();
}

/// <summary>
/// Finds the toggle registered under a feature name; null when there is none.
/// </summary>
public interface IFeatureToggleProvider
{
    IFeatureToggle Resolve(string featureName);
}
