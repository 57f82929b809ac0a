using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Sentry;
using Serilog;
using Telbezo.Utils;
using Telbezo.Utils.Web;

namespace Telbezo.Medi.Persistence;

/// <summary>
/// Design-time factory für dotnet ef migrations / dotnet ef database update.
/// Nutzt dieselbe tenant-aware Options-Geometrie wie die App (TenantDbContextFactory).
/// </summary>
public sealed class DesignTimeAppDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
{
    /// <summary>
    /// The args are ignored. Migrations always target "orders-design.db", using the same options
    /// setup as the tenant databases at runtime.
    /// </summary>
    public AppDbContext CreateDbContext(string[] args)
    {
        return new AppDbContext(TenantDbContextFactory.OptionsFor("orders-design.db"));
    }
}
