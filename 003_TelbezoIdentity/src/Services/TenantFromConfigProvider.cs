using Microsoft.Extensions.Configuration;
using Telbezo.Identity.IdSrv;

namespace Telbezo.Identity.Services;

public enum TenantType
{
    /// <summary>A tenant of the identity database only (td13).</summary>
    Primary,
    /// <summary>A tenant with its own staff database (td45, "V").</summary>
    Secondary,
}

/// <summary>A configured tenant; one with a database (DB) is secondary unless Type says otherwise.</summary>
public class ConfiguredTenant : IdSrv.Tenant
{
    public TenantType? Type { get; set; }
}

/// <summary>The tenants of the "Tenants" section, with their type.</summary>
public class TenantFromConfigProvider(IConfiguration configuration)
{
    public (string Name, TenantType Type)[] Tenants =>
        (configuration.GetSection("Tenants").Get<ConfiguredTenant[]>() ?? [])
        .Select(x => (x.Name, x.Type ?? (string.IsNullOrEmpty(x.DB) ? TenantType.Primary : TenantType.Secondary)))
        .ToArray();
}

/// <summary>Connection strings of the td45 tenant databases, by tenant name.</summary>
public class ConnectionStringProvider45(ConnectionStringProvider connectionStringProvider)
{
    public string GetConnectionString(string tenant) => connectionStringProvider.ForTenant(tenant);
}
