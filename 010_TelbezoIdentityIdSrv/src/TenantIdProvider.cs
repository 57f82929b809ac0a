using System.Collections.Concurrent;
using Microsoft.EntityFrameworkCore;
using Telbezo.Identity.Db;

namespace Telbezo.Identity.IdSrv;

/// <summary>
/// Ids of the tenants of the identity database by name (case-insensitive); found ids are kept.
/// </summary>
public class TenantIdProvider(Func<TdIdentityDbContext> dbContextFactory)
{
    private readonly ConcurrentDictionary<string, int> _ids = new(StringComparer.OrdinalIgnoreCase);

    public int? GetTenantId(string tenant)
    {
        if (string.IsNullOrEmpty(tenant))
            return null;
        if (_ids.TryGetValue(tenant, out var id))
            return id;
        using var dbContext = dbContextFactory();
        var found = dbContext.Tenants.Where(x => x.Name == tenant).Select(x => (int?)x.Id).FirstOrDefault();
        if (found is int f)
            _ids[tenant] = f;
        return found;
    }
}

/// <summary>The tenants a user of the identity database may sign in to.</summary>
public class TenantsOfUserProvider(TdIdentityDbContext dbContext)
{
    public Task<string[]> GetTenants(int userId) =>
        dbContext.UserTenants.Where(x => x.UserId == userId).Select(x => x.Tenant.Name ?? string.Empty).OrderBy(x => x).ToArrayAsync();
}

/// <summary>
/// Brings the identity database to the newest schema ("migrate" argument). The tree holds no
/// migrations: then the database and its tables are created from the model where missing.
/// </summary>
public class DbMigrator(TdIdentityDbContext dbContext, ILogger<DbMigrator> logger)
{
    public void ApplyMigrations()
    {
        if (!dbContext.Database.GetMigrations().Any())
        {
            logger.LogInformation("No migrations: creating the tables: {created}", dbContext.Database.EnsureCreated());
            return;
        }
        var pending = dbContext.Database.GetPendingMigrations().ToArray();
        logger.LogInformation("Applying {count} migrations: {names}", pending.Length, string.Join(", ", pending));
        dbContext.Database.Migrate();
    }
}
