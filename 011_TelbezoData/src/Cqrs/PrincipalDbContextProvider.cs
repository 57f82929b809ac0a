using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Cqrs;

/// <summary>
/// Resolve ignores the principal passed in and always resolves with the one given to the
/// constructor. It returns a null context if there is no base provider.
/// </summary>
public class PrincipalDbContextProvider : IDbContextProvider
{
    private IDbContextProvider provider;
    private ITelbezoPrincipal user;

    public PrincipalDbContextProvider(IDbContextProvider baseProvider, ITelbezoPrincipal principal)
    {
        this.provider = baseProvider;
        this.user = principal;
    }

    public Task<IDbContext> Resolve(ITelbezoPrincipal? principal)
    {
        if (this.provider == null)
        {
            return Task.FromResult<IDbContext>(null!);
        }

        return this.provider.Resolve(this.user);
    }
}
