/*
 * Passes a fixed false to the base, so IsEnabled always completes with false.
 */
namespace Telbezo.Infrastructure.FeatureToggles
{
	public class OnlyInDebugFeatureToggle : FeatureToggle
	{
		public OnlyInDebugFeatureToggle() : base(false)
		{
		}
	}
}
