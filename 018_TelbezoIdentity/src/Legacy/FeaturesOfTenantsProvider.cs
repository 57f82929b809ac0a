/*
 * Builds and caches a map from lowercase tenant name to feature names, combining each tenant's own
 * features with those of its deployment, then answers lookups from it. LoadAll runs under an async
 * lock, so concurrent first calls query the database only once. After loading, the context
 * reference is dropped and every later call reads the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Telbezo.Identity.Model;

namespace Telbezo.Identity.Legacy
{
    public class FeaturesOfTenantsProvider
    {
        private TdIdentityDbContext _context;

        private IDictionary<string, string[]> _features;

        private readonly AsyncLock _asyncLock = new AsyncLock();

        public FeaturesOfTenantsProvider(TdIdentityDbContext context)
        {
            this._context = context;
        }

        public async Task<string[]> GetFeatures(string tenant)
        {
            // An empty or null tenant returns an empty array without touching the database.
            if (string.IsNullOrEmpty(tenant))
                return [];
            await this.LoadAll();
            // Keys are stored lowercased, so the lookup is case-insensitive.
            return this._features.TryGetValue(tenant.ToLower(), out var result) ? result : [];
        }

        private async Task LoadAll()
        {
            using (await this._asyncLock.LockAsync())
            {
                // Checking inside the lock lets the first caller load while the others wait and
                // then find the map already filled.
                if (this._features == null && this._context != null)
                {
                    var features = new Dictionary<string, string[]>();
                    var tenants =
                        await this._context.Tenants.Select(x => new { x.Name, x.Features, x.Deployment })
                            .ToArrayAsync();
                    var deployments = await this._context.Deployments.Where(x => !string.IsNullOrEmpty(x.Features))
                        .Select(x => new { x.Id, x.Features }).ToArrayAsync();
                    // Deployment ids that differ only by case would collide here and make
                    // ToDictionary throw.
                    var dictionary = deployments.ToDictionary(x => x.Id.ToLower(), x => x.Features);
                    foreach (var tenant in tenants)
                    {
                        // Empty sources are dropped before joining. Tenant "a;b" with deployment
                        // "b;c" gives "a;b;b;c", which Distinct turns into a, b, c.
                        var s = string.Join(";",
                            new[] { tenant.Features, dictionary.Where(d => string.Equals(d.Key, tenant.Deployment, StringComparison.OrdinalIgnoreCase)).Select(x => x.Value).FirstOrDefault() }
                                .Where(x => !string.IsNullOrEmpty(x)));
                        // Tenants with no features from either source get no entry, so lookups for
                        // them return an empty array.
                        if (!string.IsNullOrEmpty(s))
                            features.Add(tenant.Name.ToLower(), s.Split(';').Distinct().ToArray());
                    }

                    this._features = features;
                    this._context = null;
                }
            }
        }
    }
}
