/*
 * Base for toggles with a fixed state. IsEnabled returns the constructor's value as an already
 * completed task.
 */
using System.Threading.Tasks;
using Telbezo.Common;

namespace Telbezo.Infrastructure.FeatureToggles
{
    public abstract class FeatureToggle : IFeatureToggle
    {
	    private readonly bool _isEnabled;

	    protected FeatureToggle(bool isEnabled)
	    {
		    _isEnabled = isEnabled;
	    }

		public Task<bool> IsEnabled()
        {
            return Task.FromResult(_isEnabled);
        }
    }
}
