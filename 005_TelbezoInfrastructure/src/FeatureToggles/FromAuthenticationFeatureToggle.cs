/*
 * Reports the feature as enabled when the current principal lists the configured feature name in
 * its Features. The principal is fetched from the authentication context on each call.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Infrastructure.FeatureToggles
{
	public class FromAuthenticationFeatureToggle : IFeatureToggle
	{
		private readonly string _feature;
		private readonly IAuthenticationContext _authContext;

		public FromAuthenticationFeatureToggle(string feature, IAuthenticationContext authContext)
		{
			_feature = feature;
			_authContext = authContext;
		}

		public async Task<bool> IsEnabled()
		{
			var principal = await _authContext.GetPrincipal();
			return principal.Features.Contains(_feature);
		}
	}
}
