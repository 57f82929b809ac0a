/*
 * Holds the names of settings definitions as constants. Each value is spelled the same as its
 * constant name.
 */
namespace Telbezo.Data;

public static class SettingsDefNames
{
    public const string GKKSettings = "GKKSettings";
    public const string FensavioConnectViewModel_Leistung_From = "FensavioConnectViewModel_Leistung_From";
    public const string FensavioConnectViewModel_Leistung_From40 = "FensavioConnectViewModel_Leistung_From40";
    public const string ContributionsSettings = "ContributionsSettings";
}
