/*
 * Adds a generic Resolve that awaits the provider's result and casts it to T, throwing
 * InvalidCastException on mismatch.
 */
using Telbezo.Common.Session;

namespace Telbezo.Data.Cqrs
{
    public static class IDbContextProviderExtensions
    {
        public static async Task<T> Resolve<T>(this IDbContextProvider dbContextProvider, ITelbezoPrincipal? principal = null)
        {
            return (T)(object)(await dbContextProvider.Resolve(principal));
        }
    }
}
