// Stand-in for api2: the open store of one tenant, as the engines get it (011 CQEngineFactoryEngine).
using Microsoft.Data.Sqlite;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.Org;

namespace Api2.Store;

/// <summary>
/// The SQLite connection to a tenant's store, with the tenant's settings and the user who asks
/// (null while the data file is loaded at start).
/// </summary>
public sealed class TenantDbContext(SqliteConnection connection, string tenant, TenantSettings settings, ITelbezoPrincipal? principal)
    : IDbContext
{
    public SqliteConnection Connection { get; } = connection;

    public string Tenant { get; } = tenant;

    public TenantSettings Settings { get; } = settings;

    public ITelbezoPrincipal? Principal { get; } = principal;

    public SubjectTextStore SubjectTexts => new(Connection);

    /// <summary>
    /// The employee (subject id) whose stored Identification names the identity id (the "sub"
    /// of the identity server's tokens); null when none does.
    /// </summary>
    public Uid? FindEmployee(string? identity)
    {
        if (string.IsNullOrEmpty(identity)) return null;
        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<Identification>().Build();
        return SubjectTexts.Find(where)
            .Where(x => (x.GetReadOnlyDataObject() as Identification)?.Identity == identity)
            .Select(x => x.SubjectId)
            .FirstOrDefault();
    }

    /// <summary>
    /// The signed-in user's employee, who enters the changes.
    /// </summary>
    public Uid? FindUser() => FindEmployee((Principal as System.Security.Claims.ClaimsPrincipal)?.FindFirst("sub")?.Value);

    public void Dispose() => Connection.Dispose();
}
