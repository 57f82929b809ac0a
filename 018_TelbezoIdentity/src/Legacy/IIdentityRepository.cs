using System.Threading.Tasks;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy
{
    /// <summary>
    ///     These method are used while authorization.
    /// </summary>
    public interface IIdentityRepository
    {
        /// <summary>
        /// Checks, whether a subject is tagged with a claim of the specified type.
        /// </summary>
        Task<string> GetClaim(string subjectId, string claimType);

        /// <summary>
        /// Checks, whether a subject is tagged with a secret of the specified type.
        /// </summary>
        Task<string> GetSecret(string subjectId, string secretType);

        /// <summary>
        /// With params, callers may pass any number of claim types, including none.
        /// </summary>
        Task<ClaimDTO[]> GetClaims(string subjectId, params string[] claimType);

        /// <summary>
        /// Checks if a subject can be identified and if the password fits the subject id.
        /// </summary>
        Task<string> GetSubjectId(string username, string password);

        /// <summary>
        /// This overload finds the subject by an external reference alone, without a password.
        /// </summary>
        Task<string> GetSubjectId(string externalReference);

        Task<SubjectFindResult> FindAll(string filter, int start, int count);

        /// <summary>
        /// Returns every U2F device of one subject; GetU2FDevice looks up a single device by its
        /// id.
        /// </summary>
        Task<DeviceSearchResult[]> GetU2FDevices(string subjectId);

        Task<DeviceSearchResult> GetU2FDevice(string deviceId);

        Task<DeviceSearchResult[]> GetFido2Devices(string subjectId);

        Task<DeviceSearchResult> GetFido2Device(string deviceId);

        /// <summary>
        /// Takes several device ids at once and returns an array of counters.
        /// </summary>
        Task<DeviceCounterDTO[]> GetU2FDeviceCounters(string[] deviceId);
        
        Task<DeviceCounterDTO[]> GetFido2DeviceCounters(string[] deviceId);

        /// <summary>
        /// The counter is uint, the same type as SetU2FDeviceCounterCommand.Counter.
        /// </summary>
        Task SetU2FDeviceCounter(string deviceId, uint counter);

        Task<bool> CheckUser(string subjectId);

        Task<bool> CheckPassword(string subjectId, string password);

        Task<Tenant[]> GetTenants();

        Task<Tenant> GetTenant(string tenantName);

        Task<ClaimDTO[]> GetTenantClaims(string tenantName, params string[] claimTypes);
    }
}
