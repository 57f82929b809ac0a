/*
 * Extends IIdentityRepository with operations that change subjects, their claims and secrets, U2F
 * and Fido2 devices, and tenants with their claims. Every member is asynchronous and returns a
 * Task.
 */
using System.Threading.Tasks;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy
{
    public interface IIdentityRepository2 : IIdentityRepository
    {
        Task AddClaim(string subjectId, string type, string value);

        Task RemoveClaim(string subjectId, string type, string value);

        Task SetClaim(string subjectId, string type, string value);

        Task SetSecret(string subjectId, string type, string value);

        Task RemoveSubject(string subjectId);

        Task AddU2FDevice(string subjectId, U2FDevice device);
        
        /// <summary>
        /// The fully qualified name picks Fido2Device from Telbezo.Identity.Model, not from
        /// Legacy.Model.
        /// </summary>
        Task AddFido2Device(string subjectId, Telbezo.Identity.Model.Fido2Device device);

        Task RemoveU2FDevice(string subjectId, string deviceId);

        Task MoveU2FDevice(string subjectId, string deviceId);

        Task<string> GetNewSubjectId();

        /// <summary>
        /// Takes a tenant id, while GetTenant and GetTenantClaims in the base interface take a
        /// tenant name.
        /// </summary>
        Task AddTenant(string tenantId);

        Task RemoveTenant(string tenantId);

        Task SetTenantClaim(string tenantId, string type, string value);
        
        /// <summary>
        /// Looks a device up by id alone, without naming U2F or Fido2 as GetU2FDevice and
        /// GetFido2Device do.
        /// </summary>
        Task<DeviceSearchResult> GetDevice(string deviceId);
    }
}
