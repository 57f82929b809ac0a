namespace Telbezo.Data.Kpv;

/// <summary>
/// The contribution prices are a tenant-wide setting, stored as a data object of the tenant.
/// </summary>
public sealed partial class ContributionsSettings : DataObject.IDataObject
{
    public static DataObjectInfo DoInfo =
        DataObjectInfo.Create(DataObjectType.Settings, SettingsDefNames.ContributionsSettings);

    Uid DataObject.IDataObject.SubjectId { get => TenantId; set => TenantId = value; }

    /// <summary>
    /// Tenants in lower case; entries without a tenant and later entries of the same tenant dropped.
    /// </summary>
    public void Clean()
    {
        var seen = new HashSet<string>();
        foreach (var entry in Entries.ToList())
        {
            entry.Tenant = entry.Tenant.ToLower();
            if (entry.Tenant.Length == 0 || !seen.Add(entry.Tenant))
                Entries.Remove(entry);
        }
    }

    /// <summary>
    /// The entry of the tenant (ignoring case), or a new one for it that is not added.
    /// </summary>
    public ContributionsSettingsEntry GetEntry(string tenant) =>
        Entries.FirstOrDefault(x => string.Equals(x.Tenant, tenant, StringComparison.CurrentCultureIgnoreCase))
        ?? new ContributionsSettingsEntry { Tenant = tenant?.ToLower() ?? string.Empty };
}
