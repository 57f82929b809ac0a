/*
 * Wraps a profile service made by a factory and caches the claims it returns for two minutes,
 * keyed by the instance name and the sub claim. A miss takes an async lock, checks the cache
 * again, and only then calls a freshly created service, so concurrent misses do not each fetch.
 */
using Microsoft.Extensions.Caching.Memory;
using System.Security.Claims;
using Telbezo.Utils;

namespace Telbezo.Identity.IdSrv.Wellatia;

internal class CachedProfileService : IProfileService
{
    private readonly string name;
    private readonly Func<IProfileService> profileServiceFactory;
    private readonly IMemoryCache cache;
    private readonly AsyncLock _lock = new();

    public CachedProfileService(string name, Func<IProfileService> profileServiceFactory, IMemoryCache cache)
    {
        this.name = name;
        this.profileServiceFactory = profileServiceFactory;
        this.cache = cache;
    }

    public async Task<Claim[]> GetProfileDataAsync(Claim[] claims)
    {
        var sub = claims.Where(x => x.Type == "sub").Select(x => x.Value).FirstOrDefault();
        // Claims without a sub are never looked up or forwarded; they yield an empty array.
        if (string.IsNullOrEmpty(sub))
            return [];
        var cacheKey = "ps" + name + sub;

        if (cache.TryGetValue(cacheKey, out Claim[]? result))
            return result ?? [];

        // One lock serves every key, so misses for different subjects also wait on each other.
        using (await _lock.LockAsync())
        {
            // check again - but we might be late
            if (cache.TryGetValue(cacheKey, out result))
                return result ?? [];

            result = await profileServiceFactory().GetProfileDataAsync(claims);
            cache.Set(cacheKey, result, TimeSpan.FromMinutes(2));

            return result;
        }
    }
}
