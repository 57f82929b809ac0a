/*
 * Looks up the toggle registered under featureName in the composition provider taken from the
 * application context. An instance that is not an IFeatureToggle yields null through the as cast.
 */
using Telbezo.Common;
using Telbezo.Common.Composition;
using Telbezo.Common.Configuration;

namespace Telbezo.Infrastructure.FeatureToggles
{
    public class FeatureToggleProvider : IFeatureToggleProvider
    {
        public IFeatureToggle Resolve(string featureName)
        {
            ICompositionProvider compositionProvider = TdAppContext.Instance.Get<ICompositionProvider>();
            object instance = compositionProvider.GetInstance(typeof(IFeatureToggle), featureName);
            return instance as IFeatureToggle;
        }
    }
}
