/*
 * Exposes the current ClaimsPrincipal and asynchronously resolves the current user's numeric id,
 * which may be null.
 */
using System.Security.Claims;
using System.Threading.Tasks;

namespace Telbezo.Identity.Legacy
{
    public interface IAuthenticationContext
    {
        ClaimsPrincipal Principal { get; }

        Task<int?> GetCurrentUserId();
    }
}
