/*
 * Holds the configuration for tokens and tenants: connection strings, the application identity and
 * the tenant list. Its lookups go from a database name, or from a signed-in user's db claim, to
 * that tenant's settings.
 */
using System.Security.Claims;
using Microsoft.Data.SqlClient;

namespace Telbezo.Medi
{
    public class TdSettings
    {
        /// <summary>
        /// Key of the fallback connection string, used when no entry is keyed by the database name.
        /// </summary>
        public const string CsNametd45 = "bravizo";

        public string IdSrv { get; set; } = string.Empty;

        public string ElgaClientSecret { get; set; } = string.Empty;

        public Dictionary<string, string> ConnectionStrings { get; } = [];

        /// <summary>
        /// Lookup order: a connection string keyed by the database name, then the "bravizo" entry.
        /// Without either, the builder starts empty and only the catalog gets set.
        /// </summary>
        public string GetConnectionString(string database)
        {
            if (string.IsNullOrEmpty(database))
            {
                return string.Empty;
            }
            var cs = ConnectionStrings.TryGetValue(database, out string? dbCs) ? dbCs :
                     ConnectionStrings.TryGetValue(CsNametd45, out string? td45Cs) ? td45Cs : string.Empty;
            // For example, with only a bravizo entry that has no catalog, database X1 yields that
            // string with Initial Catalog=X1. A catalog already present is kept.
            var x = new SqlConnectionStringBuilder(cs);

            if (string.IsNullOrEmpty(x.InitialCatalog))
            {
                x.InitialCatalog = database;
            }
            return x.ConnectionString;

        }

        public Realm GetGda(ClaimsPrincipal user)
        {
            // Without a db claim the comparison never matches and an empty Realm is returned. If
            // several tenants share a database, the first one wins.
            var db = user.Claims.Where(x => x.Type == "db").Select(x => x.Value).FirstOrDefault();
            return Tenants.Where(x => x.Database.Equals(db, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Facility)
                .FirstOrDefault() ?? new();            
        }

        public Gnv GetGnv(ClaimsPrincipal user)
        {
            var db = user.Claims.Where(x => x.Type == "db").Select(x => x.Value).FirstOrDefault();
            return Tenants.Where(x => x.Database.Equals(db, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Gnv)
                .FirstOrDefault() ?? new();
        }
        public Realm Application { get; init; } = new();
        /// <summary>
        /// Order matters, because Td45TokenHandler falls back to the first entry.
        /// </summary>
        public List<TenantConfig> Tenants { get; } = [];
        public List<Realm> Gdas { get; } = [];
    }

    public class Gnv
    {
        public string BasePath { get; set; } = string.Empty;
    }

    public class TenantConfig
    {
        public Realm Facility { get; } = new();
        public string Database { get; set; } = string.Empty;
        public Gnv Gnv { get; set; } = new();
    }
}
