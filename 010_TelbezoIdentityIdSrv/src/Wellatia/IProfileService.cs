/*
 * Contract for mapping a user's claims to profile claims.
 */
using System.Security.Claims;

namespace Telbezo.Identity.IdSrv.Wellatia;

public interface IProfileService
{
  Task<Claim[]> GetProfileDataAsync(Claim[] claims);
}
