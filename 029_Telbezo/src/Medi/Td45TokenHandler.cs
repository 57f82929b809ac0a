/*
 * Checks a login token against a tenant database and turns it into the claims used for sign-in.
 * Get first splits the string into a Guid and a TenantConfig through ParseToken. The protected
 * overload then runs the stored procedure on that tenant's connection, checks its output
 * parameters and builds claims from them and from the settings. It adds name claims from a second
 * query on the same open connection. Any failure along the way is logged and returns an empty
 * array, which the middleware treats as a failed login.
 */
using Microsoft.Data.SqlClient;
using System.Data;
using System.Security.Claims;

namespace Telbezo.Medi;

public class Td45TokenHandler : ITokenHandler
{
    private TdSettings tdSettings;
    private ILogger<Td45TokenHandler> _logger;

    public Td45TokenHandler(TdSettings settings, ILogger<Td45TokenHandler> logger)
    {
        tdSettings = settings;
        _logger = logger;
    }

    public async Task<Claim[]> Get(string tokenWithTenant)
    {
        var (token, tenant) = ParseToken(tokenWithTenant);

        // Guid.Empty is ParseToken's marker that none of the three formats matched.
        if (token == Guid.Empty)
        {
            _logger.LogWarning("no token");
            return [];
        }

        return await Get(token, tenant);
    }

    /// <summary>
    /// Formats are tried in order: Guid with oid, Guid with database name, then a plain Guid. A
    /// tenant that cannot be resolved comes back as a new TenantConfig with an empty Database,
    /// which later fails the connection-string lookup instead of being null.
    /// </summary>
    protected (Guid, TenantConfig) ParseToken(string tokenWithTenant)
    {
        _logger.LogDebug("Parsetoken");
        TenantConfig? tenant = null;
        Guid result = Guid.Empty;
        if (GuidWithOidParser.Parse(tokenWithTenant, out var guid, out var oid))
        {
            _logger.LogDebug("GuidWithOidParser");
            tenant = tdSettings.Tenants.Where(x => x.Facility.Oid == oid).FirstOrDefault() ?? null;
            result = guid;
        }
        else if (GuidWithDatabaseParser.Parse(tokenWithTenant, out var guid2, out var db))
        {
            tenant = tdSettings.Tenants.Where(x => string.Equals(x.Database, db, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() ?? null;
            // An unknown database name, or a setup with a single tenant, falls back to the first
            // tenant, and db is overwritten for the log line. With no tenants configured, First
            // throws.
            if (tenant == null || tdSettings.Tenants.Count == 1)
            {
                tenant = tdSettings.Tenants.First();
                db = tenant.Database;
            }
            _logger.LogDebug("GuidWithDatabaseParser {db}, {tenant}", db, tenant?.Facility?.Name);
            result = guid2;
        }
        else if (Guid.TryParse(tokenWithTenant, out var token))
        {
            _logger.LogDebug("Guid");
            result = token;
            // A bare Guid carries no tenant, so one is only assumed when exactly one is
            // configured.
            if (tdSettings.Tenants.Count == 1)
            {
                tenant = tdSettings.Tenants.First() ?? null;
            }
        }
        if (result == Guid.Empty)
        {
            _logger.LogWarning("Failed to parse token");
        }
        return (result, tenant ?? new());
    }

    protected virtual async Task<Claim[]> Get(Guid token, TenantConfig tenant)
    {
        List<Claim> result = [];

        if (tenant == null)
        {
            _logger.LogWarning("no tenant");
            return [];
        }


        _logger.LogDebug("Check if Token valid");


        try
        {
            // A default tenant's empty Database gives an empty string here, which ends the check
            // before any connection opens.
            var cs = tdSettings.GetConnectionString(tenant.Database);
            if (string.IsNullOrEmpty(cs))
            {
                _logger.LogWarning("Failed to get connectionstring '{database}'", tenant.Database);
                return [];
            }
            using var conn = new SqlConnection(cs);
            await conn.OpenAsync();
            using var cmd = new SqlCommand("dbo.proctblPflegerTokenCheck", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@Token", SqlDbType.UniqueIdentifier) { Value = token, Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new SqlParameter("@PflegerId", SqlDbType.Int) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new SqlParameter("@SeniorId", SqlDbType.Int) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new SqlParameter("@HostId", SqlDbType.Int) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new SqlParameter("@UseCase", SqlDbType.Int) { Direction = ParameterDirection.Output });

            var x = await cmd.ExecuteNonQueryAsync();

            int? _seniorId = null;
            int? _hostId = null;

            // Output parameters the procedure leaves unset come back as DBNull, so a type check
            // detects them rather than a null check. PflegerId and UseCase are required, while
            // SeniorId and HostId need at least one of the two.
            if (cmd.Parameters["@PflegerId"].Value.GetType() != typeof(int))
            {
                _logger.LogError("no value for @PflegerId ");
                return [];
            }
            if (cmd.Parameters["@SeniorId"].Value.GetType() == typeof(int))
            {

                _seniorId = (int)cmd.Parameters["@SeniorId"].Value;
            }
            if (cmd.Parameters["@HostId"].Value.GetType() == typeof(int))
            {
                _hostId = (int)cmd.Parameters["@HostId"].Value;
            }
            if (!_seniorId.HasValue && !_hostId.HasValue)
            {
                _logger.LogError("no value for @SeniorId or @HostId");
                return [];
            }
            if (cmd.Parameters["@UseCase"].Value.GetType() != typeof(int))
            {
                _logger.LogError("no value for @UseCase ");
                return [];
            }

            var _pflegerId = (int)cmd.Parameters["@PflegerId"].Value;
            var _useCase = (int)cmd.Parameters["@UseCase"].Value;

            result.Add(new("db", tenant.Database));
            result.Add(new("org", tenant.Facility.Name));
            result.Add(new("org_oid", tenant.Facility.Oid));
            result.Add(new("pfleger_id", _pflegerId.ToString()));
            if (_seniorId.HasValue)
            {
                result.Add(new("patient_id", $"{_seniorId}"));
            }
            if (_hostId.HasValue)
            {
                result.Add(new("host_id", $"{_hostId}"));
            }
            // A use case of 0 adds no claim, and LoginMiddleware reads the missing claim as 0
            // again.
            if (_useCase != 0)
            {
                result.Add(new("use_case", _useCase.ToString()));
            }
            // A fresh session_id is made on each successful check, so two logins with the same
            // token still get distinct sessions.
            result.Add(new("session_id", Guid.NewGuid().ToString()));
            result.Add(new("app", tdSettings.Application.Name));
            result.Add(new("app_oid", tdSettings.Application.Oid));
            // This runs while conn is still open. If the person row is missing, only the name
            // claims are absent and the login still succeeds.
            result.AddRange(await GetPflegerClaims(conn, _pflegerId));

        }
        catch (Exception x)
        {
            // Connection, procedure and cast errors all end here as an empty array.
            _logger.LogError(x, "Check Token");
            return [];
        }

        // Claims with empty values, such as an unset Facility Oid or application name, are
        // dropped.
        return [.. result.Where(x => !string.IsNullOrEmpty(x.Value))];
    }

    private async Task<Claim[]> GetPflegerClaims(SqlConnection c, int pflegerId)
    {
        var Sql = "Select p.Nachname as PNachname, p.Vorname as PVorname, dbo.fnTdPValue(p.PflegerID) as PValue from tblPfleger p Where p.PflegerID = @pflegerid";
        using var cmd = new SqlCommand(Sql, c);
        cmd.Parameters.Add(new SqlParameter("@pflegerid", System.Data.SqlDbType.Int) { Value = pflegerId });
        SqlDataReader rdr = await cmd.ExecuteReaderAsync();
        if (!rdr.Read())
        {
            _logger.LogWarning("Failed to read '{pflegerId}'", pflegerId);
            return [];
        }
        // Null or non-string names become "???". PValue is kept only when the column arrives boxed
        // as a long; anything else, including DBNull, becomes 0.
        Claim[] result =
        [
            new("family_name" , rdr["PNachname"] as string ?? "???"),
            new("given_name", rdr["PVorname"] as string ?? "???"),
            new("pvalue", $"{rdr["PValue"] as long? ?? 0}")
        ];

        rdr.Close();
        return result;
    }
}
