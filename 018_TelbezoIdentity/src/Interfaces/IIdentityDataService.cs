/*
 * Declares asynchronous operations over users, their claims, tenants, tokens and passwords, and
 * over deployments. Calls that change users, claims, tenants or passwords also take the caller's
 * ClaimsPrincipal. Reads, the password check, next-id retrieval and deployment changes take only
 * their request.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using Telbezo.Identity.Models;

namespace Telbezo.Identity.Interfaces
{
    public interface IIdentityDataService
    {
        Task<IdReply> GetNextUserId();

        Task<SimpleReply> UpdateUser(User request, ClaimsPrincipal principal);

        Task<SimpleReply> UpdateUserTenant(UpdateUserTenantRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> CreateUserClaim(UserClaimRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> DeleteUserClaim(UserClaimRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> DeleteUser(IdRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> CreateTenant(IdRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> UpdateTenant(UpdateTenantRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> DeleteTenant(IdRequest request, ClaimsPrincipal principal);

        Task<SimpleReply> ResetUserPassword(IdRequest request, ClaimsPrincipal principal);

        /// <summary>
        /// Unlike ResetUserPassword, this call receives the new password as a separate argument
        /// beside the IdRequest rather than inside it.
        /// </summary>
        Task<SimpleReply> SetUserPassword(IdRequest request, string password, ClaimsPrincipal principal);

        /// <summary>
        /// Returns a plain bool instead of a reply object, so callers learn only whether the
        /// password matched.
        /// </summary>
        Task<bool> CheckPassword(CheckPasswordRequest request);

        Task<UsersReply> GetUsers(UsersRequest request);

        Task<UserReply> GetUser(IdRequest request);

        Task<TokensReply> GetUserTokens(IdRequest request);

        Task<UserTenantsReply> GetUserTenants(IdRequest request);

        Task<UserClaimsReply> GetUserClaims(IdRequest request);

        Task<GetTenantsReply> GetTenants(GetTenantsRequest request);

        Task<GetTenantReply> GetTenant(IdRequest request);

        Task<GetDeploymentsReply> GetDeployments(GetDeploymentsRequest request);

        Task<GetDeploymentReply> GetDeployment(IdRequest request);

        Task<SimpleReply> DeleteDeployment(IdRequest request);

        Task<SimpleReply> CreateDeployment(IdRequest request);

        Task<SimpleReply> UpdateDeployment(UpdateDeploymentRequest request);

        /// <summary>
        /// Takes a raw numeric user id and a role name instead of a request type, and reports only
        /// whether the user holds that role.
        /// </summary>
        Task<bool> CheckIfUserHasRole(int userId, string roleName);
    }
}
