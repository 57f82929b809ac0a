using System.Security.Claims;
using System.Threading.Tasks;

namespace Telbezo.Medi;

// ReSharper disable once InconsistentNaming
public interface ITokenHandler
{
    /// <summary>
    /// Resolves one combined token-and-tenant string asynchronously into an array of claims.
    /// </summary>
    Task<Claim[]> Get(string tokenWithTenant);
}
