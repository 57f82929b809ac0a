/*
 * Typed settings: a definition gives a name and a storage scope, and the service reads or writes
 * data objects of the definition's type.
 */
using Telbezo.Data.DataObject;

namespace Telbezo.Data.Setting
{
    public interface ISettingDef<T> where T : class, IDataObject
    {
        SettingType SettingType { get; }

        string Name { get; }
    }

    public interface ISettingService
    {
        Task<bool> SetSetting<T>(ISettingDef<T> setting, T value) where T : class, IDataObject, new();
        Task<T> GetSetting<T>(ISettingDef<T> settingDef)where T : class, IDataObject, new();
    }

    public enum SettingType
    {
        Constant = 0,
        DB_Common = 1,
        DB_Subject = 3,
        DB_Branch = 4,
        /// <summary>
        /// User and Global are aliases of DB_Subject and DB_Common; no member has value 2.
        /// </summary>
        User = DB_Subject,
        Global = DB_Common,
    }
}
