/*
 * Declares asynchronous operations for registering FIDO2 credentials, fetching attestation
 * options, and moving or deleting tokens. Every call except the attestation-options request also
 * receives the caller's ClaimsPrincipal.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using Telbezo.Identity.Models;

namespace Telbezo.Identity.Interfaces
{
    public interface IFidoDataService
    {
        Task<SimpleReply> MoveToken(MoveTokenRequest request, ClaimsPrincipal principal);
        Task<SimpleReply> RegisterFido2Credentials(RegisterCredentialRequest request, ClaimsPrincipal principal);
        Task<GetAttestationOptionsReply> GetFido2GetAttestationOptions(GetAttestationOptionsRequest request);
        Task<SimpleReply> DeleteToken(DeleteTokenRequest request, ClaimsPrincipal principalrId);
    }
}
