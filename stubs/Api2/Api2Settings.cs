// Stand-in for api2: its settings (section "Api2" of appsettings.json).
namespace Api2;

/// <summary>
/// Where the tenant stores lie and what each tenant has beyond its stored data objects.
/// </summary>
public class Api2Settings
{
    /// <summary>
    /// The folder of the tenant stores (one SQLite file per tenant, named after it); a relative
    /// path is taken from the program's folder.
    /// </summary>
    public string DataFolder { get; set; } = "App_Data/api2";

    /// <summary>
    /// The tenants the stand-in serves, by the name the identity server signs users in to
    /// (claim "ltenant").
    /// </summary>
    public Dictionary<string, TenantSettings> Tenants { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}

public class TenantSettings
{
    /// <summary>
    /// Data objects (protobuf JSON) stored into the tenant's store when it is still empty at
    /// start; a relative path is taken from the program's folder.
    /// </summary>
    public string DataFile { get; set; } = string.Empty;

    /// <summary>
    /// The "feature" claims of the tenant's users.
    /// </summary>
    public string[] Features { get; set; } = [];

    /// <summary>
    /// The "pvalue" claim of the tenant's users; none when empty.
    /// </summary>
    public string PValue { get; set; } = string.Empty;

    /// <summary>
    /// The "perm" claims (names of Permissions) each role model grants; an employee holds the
    /// role models of its branch entries (BranchAttribute).
    /// </summary>
    public Dictionary<string, string[]> RoleModels { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}
