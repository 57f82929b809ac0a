/*
 * Works out a token's permissions. It starts from all permissions and masks out the same bits when
 * the token is deleted, or when a non-null principal's subject differs from the token's owner.
 */
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Infrastructure
{
    public class TaskTokenPermissionCalculator
    {
        public PermissionTaskToken GetPermission(TToken token, ITelbezoPrincipal principal)
        {
            var permission = PermissionTaskToken.all;

            if (token.Deleted)
            {
                permission &= ~(PermissionTaskToken)6;
            }

            // A null principal skips this owner check.
            if (principal != null && principal.Identity.SubjectId != token.OwnerId.ToGuidEx2())
            {
                permission &= ~(PermissionTaskToken)6;
            }
            
            return permission;
        }
    }
}
