/*
 * Extension on IClientStore reporting whether an enabled client with the given id exists and
 * requires PKCE; blank ids and unknown or disabled clients yield false.
 */
using System.Threading.Tasks;
using IdentityServer4.Stores;

namespace Telbezo.Identity.IdSrv.Controllers
{
	public static class Extensions
	{
		public static async Task<bool> IsPkceClientAsync(this IClientStore store, string client_id)
		{
			if (!string.IsNullOrWhiteSpace(client_id))
			{
				var client = await store.FindEnabledClientByIdAsync(client_id);
				return client?.RequirePkce == true;
			}

			return false;
		}
	}
}
