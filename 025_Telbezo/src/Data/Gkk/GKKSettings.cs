using Telbezo.Data.DataObject;

namespace Telbezo.Data.Gkk;

/// <summary>
/// The tenant's ÖGK settings are a global setting (SettingDefinitionProvider.GKKSettingsDef).
/// </summary>
public sealed partial class GKKSettings : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Settings, SettingsDefNames.GKKSettings);
}
