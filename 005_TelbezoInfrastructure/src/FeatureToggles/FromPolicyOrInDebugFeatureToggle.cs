/*
 * Returns the policy client's HasPermission task for the configured permission directly. The
 * result depends only on that permission check, with no other condition in the code.
 */
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Infrastructure.FeatureToggles
{
	public class FromPolicyOrInDebugFeatureToggle : IFeatureToggle
	{
		private readonly Permissions _permission;
		private readonly IContextPolicyClient _policyClient;

		public FromPolicyOrInDebugFeatureToggle(Permissions permission, IContextPolicyClient policyClient)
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
