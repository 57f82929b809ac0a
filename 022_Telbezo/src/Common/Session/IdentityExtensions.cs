using System.Security.Claims;
using System.Security.Principal;

namespace Telbezo.Common.Session;

public static class IdentityExtensions
{
    extension(IIdentity identity)
    {
        /// <summary>
        /// The subject id claim of the signed-in user; Guid.Empty when the identity carries none.
        /// </summary>
        public Guid SubjectId =>
            identity is ClaimsIdentity claimsIdentity
            && Guid.TryParse(claimsIdentity.FindFirst(TelbezoClaimsPrincipalWrapper.SubjectIdClaim)?.Value, out var subjectId)
                ? subjectId
                : Guid.Empty;
    }
}
