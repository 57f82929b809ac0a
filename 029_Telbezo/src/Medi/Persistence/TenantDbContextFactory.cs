/*
 * Builds a tenant-specific SQLite AppDbContext for each call: CreateDbContext reads the current
 * request user's "db" claim, Create accepts it only if it matches a configured tenant, and the
 * static helpers turn the configured name into a database file path and connection options.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace Telbezo.Medi.Persistence;

public sealed class TenantDbContextFactory : IDbContextFactory<AppDbContext>
{
    private readonly TdSettings _settings;
    private readonly string _dbFolder;
    private readonly IHttpContextAccessor _accessor;

    public TenantDbContextFactory(TdSettings settings, string dbFolder, IHttpContextAccessor accessor) {
        _settings = settings;
        _dbFolder = dbFolder;
        _accessor = accessor;
    }

    public AppDbContext CreateDbContext() {
        // The first "db" claim wins; without an HTTP context or that claim, database is null and
        // Create throws.
        string? database = _accessor.HttpContext?.User.Claims
            .Where(x => x.Type == "db").Select(x => x.Value).FirstOrDefault();
        return Create(database);
    }

    public AppDbContext Create(string? database) {
        if (string.IsNullOrEmpty(database)) {
            throw new InvalidOperationException("Kein Mandant am Request: Claim 'db' fehlt.");
        }
        // Tenant must be configured; match ignores case, and the file path below uses the configured
        // casing.
        string? configured = _settings.Tenants.Select(x => x.Database)
            .FirstOrDefault(x => x.Equals(database, StringComparison.OrdinalIgnoreCase));
        if (configured == null) {
            throw new InvalidOperationException($"Unbekannter Mandant '{database}'.");
        }
        return new AppDbContext(OptionsFor(PathFor(_dbFolder, configured)));
    }

    public static string PathFor(string dbFolder, string database) {
        // For example, folder "data" and tenant "Nord" give "orders-Nord.db" inside "data".
        return Path.Combine(dbFolder, "orders-" + database + ".db");
    }

    public static DbContextOptions<AppDbContext> OptionsFor(string path) {
        // Each call yields new options; the caller owns and disposes the context built from them.
        return new DbContextOptionsBuilder<AppDbContext>().UseSqlite("Data Source=" + path).Options;
    }
}
