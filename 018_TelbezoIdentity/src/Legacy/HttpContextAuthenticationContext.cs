/*
 * Resolves the current user's numeric id from the request principal. It first converts the "sub"
 * claim with User.LetterToInt, then falls back to looking up the identity name, and returns the id
 * only if that user exists.
 */
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Telbezo.Identity.Model;

namespace Telbezo.Identity.Legacy
{
    public class
        HttpContextAuthenticationContext : IAuthenticationContext
    {
        private IHttpContextAccessor _httpContextAccessor;

        private UserIdAndNames _users;

        public HttpContextAuthenticationContext(IHttpContextAccessor httpContextAccessor, UserIdAndNames users)
        {
            this._httpContextAccessor = httpContextAccessor;
            this._users = users;
        }

        public ClaimsPrincipal Principal => this._httpContextAccessor.HttpContext.User;

        public async Task<int?> GetCurrentUserId()
        {
            int? result = null;
            var principal = this.Principal;
            var text = principal?.Identities.SelectMany(x =>
                x.Claims.Where(c => c.Type == "sub")
                    .Select(c => c.Value)).FirstOrDefault();
            if (!string.IsNullOrEmpty(text))
            {
                var i = User.LetterToInt(text);
                // A negative conversion result is treated as no id, so the name fallback can still
                // run.
                result = i < 0 ? null : new int?(i);
            }

            // The name lookup runs only when the "sub" claim gave no usable id.
            if (result == null && !string.IsNullOrEmpty(principal?.Identity.Name))
                result = await this._users.GetUserId(principal.Identity.Name);
            // Every candidate, including null, goes through ExistsUser, and a false answer clears
            // it.
            if (!await this._users.ExistsUser(result))
                result = null;
            return result;
        }
    }
}
