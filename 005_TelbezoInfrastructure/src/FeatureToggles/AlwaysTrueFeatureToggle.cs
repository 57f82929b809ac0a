/*
 * Feature toggle whose IsEnabled always completes with true.
 */
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Infrastructure.FeatureToggles
{
    public class AlwaysTrueFeatureToggle : FeatureToggle
	{
		public AlwaysTrueFeatureToggle() : base(true)
		{
		}
	}
}
