/*
 * Feature toggle whose IsEnabled always completes with false.
 */
using Telbezo.Common;

namespace Telbezo.Infrastructure.FeatureToggles
{
	public class NeverTrueFeatureToggle : FeatureToggle
	{
		public NeverTrueFeatureToggle() : base(false)
		{
		}
	}
}
