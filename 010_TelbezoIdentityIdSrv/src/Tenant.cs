using System.ComponentModel.DataAnnotations;

namespace Telbezo.Identity.IdSrv
{
	/// <summary>
	/// Identifies a tenant (and the corresponding DB).
	/// </summary>
	public class Tenant
	{
		/// <summary>
		/// Friendlyname of the tenant.
		/// </summary>
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Database name of the tenant.
		/// </summary>
		public string DB { get; set; } = string.Empty;
	}
}
