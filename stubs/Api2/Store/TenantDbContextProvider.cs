// Stand-in for api2: opens the store of the principal's tenant (032 IDbContextProvider).
using Microsoft.Data.Sqlite;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;

namespace Api2.Store;

/// <summary>
/// One SQLite file per configured tenant, DataFolder/&lt;tenant&gt;.db, created with its tables on
/// first use. A principal of a tenant the settings do not name gets no context.
/// </summary>
public class TenantDbContextProvider(Api2Settings settings, string contentRoot) : IDbContextProvider
{
    public Task<IDbContext> Resolve(ITelbezoPrincipal? principal) => Task.FromResult<IDbContext>(Open(principal?.Tenant, principal)!);

    public IEnumerable<string> Tenants => settings.Tenants.Keys;

    public TenantDbContext? Open(string? tenant, ITelbezoPrincipal? principal)
    {
        if (string.IsNullOrEmpty(tenant) || !settings.Tenants.TryGetValue(tenant, out var tenantSettings))
            return null;

        var folder = Path.Combine(contentRoot, settings.DataFolder);
        Directory.CreateDirectory(folder);
        var key = settings.Tenants.Keys.First(x => string.Equals(x, tenant, StringComparison.OrdinalIgnoreCase));
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.Combine(folder, key + ".db") }.ToString());
        connection.Open();
        SubjectTextStore.CreateTables(connection);
        DocumentStore.CreateTables(connection);
        return new TenantDbContext(connection, key, tenantSettings, principal);
    }
}
