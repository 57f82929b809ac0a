/*
 * Reports the feature as enabled when the policy client grants the configured permission. The
 * client's task is returned directly, so each call invokes HasPermission again.
 */
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Infrastructure.FeatureToggles
{
	public class FromPolicyFeatureToggle : IFeatureToggle
	{
		private readonly Permissions _permission;
		private readonly IContextPolicyClient _policyClient;

		public FromPolicyFeatureToggle(Permissions permission, IContextPolicyClient policyClient)
		{
			_permission = permission;
			_policyClient = policyClient;
		}

		public Task<bool> IsEnabled()
        {
			return _policyClient.HasPermission(_permission);
        }
    }
}
