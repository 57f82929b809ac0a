using Microsoft.Data.SqlClient;

namespace Telbezo.Identity.IdSrv;

/// <summary>
/// Connection strings of the tenant databases (td45). A database's own entry under
/// ConnectionStrings wins; otherwise the shared "bravizo" entry is used with the database as its
/// catalog. Tenants map a tenant name to its database.
/// </summary>
public class ConnectionStringProvider(IDictionary<string, string> connectionStrings, Tenant[] tenants)
{
    public const string SharedName = "bravizo";

    public Tenant[] Tenants { get; } = tenants;

    /// <summary>Empty when the tenant is not configured.</summary>
    public string ForTenant(string tenant)
    {
        var db = Tenants.Where(x => string.Equals(x.Name, tenant, StringComparison.OrdinalIgnoreCase)).Select(x => x.DB).FirstOrDefault();
        return string.IsNullOrEmpty(db) ? string.Empty : ForDB(db);
    }

    /// <summary>Empty when neither the database's own nor the shared entry exists.</summary>
    public string ForDB(string db)
    {
        if (string.IsNullOrEmpty(db))
            return string.Empty;
        var own = connectionStrings.Where(x => string.Equals(x.Key, db, StringComparison.OrdinalIgnoreCase)).Select(x => x.Value).FirstOrDefault();
        if (!string.IsNullOrEmpty(own))
            return own;
        if (!connectionStrings.TryGetValue(SharedName, out var shared) || string.IsNullOrEmpty(shared))
            return string.Empty;
        return new SqlConnectionStringBuilder(shared) { InitialCatalog = db }.ConnectionString;
    }

    /// <summary>The name of the tenant whose database this is, or the database name itself.</summary>
    public string getTenantFromDb(string db) =>
        Tenants.Where(x => string.Equals(x.DB, db, StringComparison.OrdinalIgnoreCase)).Select(x => x.Name).FirstOrDefault() ?? db;
}
