/*
 * Read-only HTTP endpoints under api/info that answer lookups from the identity data: the signing
 * certificate, whether an external identity holds a role, and tenant names. Each action reads from
 * one injected source: the certificate provider, the identity repository or the EF context.
 * Invalid or empty input returns a plain negative value (null, false or an empty array) rather
 * than an error status.
 */
using System.Linq;
using IdentityServer4.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography.X509Certificates;
using Telbezo.Utils.Web;
using Telbezo.Identity.Model;
using Telbezo.Identity.Legacy;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.IdSrv.Controllers
{
	[Route("api/info")]
	public class InfoController : Controller
	{
		private readonly TdIdentityDbContext _context;
		private readonly IIdentityRepository _identityRepository;
		private readonly CertificateProvider _certificateProvider;
		private readonly Microsoft.Extensions.Logging.ILogger<InfoController> _logger;

		public InfoController(
			TdIdentityDbContext context,
			IIdentityRepository identityRepository,
			CertificateProvider certificateProvider,
			Microsoft.Extensions.Logging.ILogger<InfoController> logger
			)
		{
			_context = context;
			_identityRepository = identityRepository;
			_certificateProvider = certificateProvider;
			_logger = logger;
		}

		[HttpGet]
		[Route("certificate")]
		public byte[] GetCertificate()
		{
			_logger?.LogDebug("GetCertificate");

			// Export with X509ContentType.Cert writes only the public certificate, never the
			// private key.
			X509Certificate2 certificate = _certificateProvider.Get(onlyLocalMachineStore: false);
			if (certificate is null)
			{
				return null;
			}

			return certificate.Export(X509ContentType.Cert);
		}

		[HttpGet]
		[Route("external/{external}/inrole/{role}")]
		public async Task<bool> IsInRole(string external, string role)
		{
			if (string.IsNullOrEmpty(role) || string.IsNullOrEmpty(external))
			{
				return false;
			}

			// External id is first resolved to a subject id; an unknown external identity stops
			// here with false.
			var subjectId = await _identityRepository.GetSubjectId(external);
			if (string.IsNullOrEmpty(subjectId))
			{
				return false;
			}

			var claims = await _identityRepository.GetClaims(subjectId, new[] { "role" });
			// Role matching ignores case in the current culture, so a stored claim "Admin"
			// satisfies the route value "admin".
			return claims?.Where(x => string.Equals(x.Value, role, System.StringComparison.CurrentCultureIgnoreCase)).Any() == true;
		}

		[HttpGet]
		[Route("tenants/{username}")]
		public string[] GetTenantsOfUser(string username)
		{
			if (string.IsNullOrEmpty(username))
			{
				return System.Array.Empty<string>();
			}

			// The input is lower-cased before the comparison, so this only matches users whose
			// stored UserName is lower case. Distinct collapses repeated links to the same tenant
			// into one name.
			return _context.UserTenants.Where(x => x.User.UserName == username.ToLower()).Select(x => x.Tenant.Name).Distinct().ToArray();
		}

		[HttpGet]
		[Route("tenants")]
		public string[] GetTenants()
		{
			// Returns every tenant name with no filtering by caller or user.
			return _context.Tenants.Select(x => x.Name).ToArray();
		}
	}
}
