namespace Telbezo.Data.Kpv;

/// <summary>
/// The contribution prices are a tenant-wide setting, stored as a data object of the tenant.
/// </summary>
public sealed partial class ContributionsSettings : DataObject.IDataObject
{
    public static DataObjectInfo DoInfo =
        DataObjectInfo.Create(DataObjectType.Settings, SettingsDefNames.ContributionsSettings);

    Uid DataObject.IDataObject.SubjectId { get => TenantId; set => TenantId = value; }
}
