using System.Security.Claims;
using Telbezo.Identity.IdSrv.Wellatia;

namespace Telbezo.Identity.IdSrv.Bravizo;

/// <summary>
/// The profile of a bravizo (td45) user: the staff row's claims read from the tenant database the
/// subject names, plus that database as "db".
/// </summary>
public class Td45ProfileService(UserStore userStore) : IProfileService
{
    public async Task<Claim[]> GetProfileDataAsync(Claim[] claims)
    {
        var sub = claims.Where(x => x.Type == "sub").Select(x => x.Value).FirstOrDefault();
        if (!ClaimsHelper.TryParseSubject(sub, out var userId, out var database))
            return [];
        return [.. await userStore.GetClaims(userId, database), new Claim("db", database)];
    }
}
