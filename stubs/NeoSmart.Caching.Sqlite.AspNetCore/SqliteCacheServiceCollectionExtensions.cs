// Stand-in for NeoSmart.Caching.Sqlite.AspNetCore: the one-argument AddSqliteCache, which hands the
// options and the bundled e_sqlite3 provider to NeoSmart.Caching.Sqlite.
using NeoSmart.Caching.Sqlite;

namespace Microsoft.Extensions.DependencyInjection;

public static class SqliteCacheAspNetCoreExtensions
{
    public static IServiceCollection AddSqliteCache(this IServiceCollection services, Action<SqliteCacheOptions> setupAction)
    {
        var provider = new SQLitePCL.SQLite3Provider_e_sqlite3();
        SQLitePCL.raw.SetProvider(provider);
        return services.AddSqliteCache(setupAction, provider);
    }
}
