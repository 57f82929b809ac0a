/*
 * Holds static setting definitions, each pairing a settings type with a scope and a fixed storage
 * key. Two definitions are user-scoped and keyed for the Fensavio connect view model, and two are
 * global for GKK and contributions settings.
 */
using Telbezo.Data.Fensavio;
using Telbezo.Data.Setting;
using Telbezo.Data.Gkk;
using Telbezo.Data.Kpv;

namespace Telbezo.Module.Data.Settings
{
    public class SettingDefinitionProvider
    {
        public static readonly SettingDef<SettingsLeistungFrom> SettingFrom =
            new SettingDef<SettingsLeistungFrom>(SettingType.User, "FensavioConnectViewModel_Leistung_From");

        public static readonly SettingDef<SettingsLeistungFrom40> SettingFrom40 =
            new SettingDef<SettingsLeistungFrom40>(SettingType.User, "FensavioConnectViewModel_Leistung_From40");

        public static readonly SettingDef<GKKSettings> GKKSettingsDef =
            new SettingDef<GKKSettings>(SettingType.Global, "GKKSettings");

        public static readonly SettingDef<ContributionsSettings> ContributionsSettingsDef =
            new SettingDef<ContributionsSettings>(SettingType.Global, "ContributionsSettings");
    }
}
