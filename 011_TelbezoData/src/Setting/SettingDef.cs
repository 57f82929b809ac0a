using Telbezo.Data.DataObject;

namespace Telbezo.Data.Setting;

/// <summary>
/// A setting stored under Name, for the user (User) or for the whole tenant (Global).
/// </summary>
public sealed class SettingDef<T> : ISettingDef<T> where T : class, IDataObject
{
    public SettingDef(SettingType settingType, string name)
    {
        SettingType = settingType;
        Name = name;
    }

    public SettingType SettingType { get; }

    public string Name { get; }
}
