using System.IO;
using Microsoft.Win32;

namespace Telbezo.Infrastructure.Controls;

/// <summary>
/// The Internet Explorer mode the legacy WebBrowser control renders in for this program
/// (FEATURE_BROWSER_EMULATION of the current user, keyed by the program's file name).
/// </summary>
public static class InternetExplorerBrowserEmulation
{
    const string BrowserEmulationKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
    const string InternetExplorerKey = @"Software\Microsoft\Internet Explorer";

    static string ProgramName => Path.GetFileName(Environment.ProcessPath ?? "Telbezo.exe");

    public static bool IsBrowserEmulationSet() => GetBrowserEmulationVersion() != BrowserEmulationVersion.Default;

    public static BrowserEmulationVersion GetBrowserEmulationVersion()
    {
        using var key = Registry.CurrentUser.OpenSubKey(BrowserEmulationKey);
        return key?.GetValue(ProgramName) is int value ? (BrowserEmulationVersion)value : BrowserEmulationVersion.Default;
    }

    /// <summary>
    /// The mode of the installed Internet Explorer (its standards mode from version 8 on).
    /// </summary>
    public static bool SetBrowserEmulationVersion() =>
        GetInternetExplorerMajorVersion() switch
        {
            >= 11 => SetBrowserEmulationVersion(BrowserEmulationVersion.Version11),
            10 => SetBrowserEmulationVersion(BrowserEmulationVersion.Version10),
            9 => SetBrowserEmulationVersion(BrowserEmulationVersion.Version9),
            8 => SetBrowserEmulationVersion(BrowserEmulationVersion.Version8),
            _ => SetBrowserEmulationVersion(BrowserEmulationVersion.Version7),
        };

    /// <summary>
    /// False when the registry cannot be written.
    /// </summary>
    public static bool SetBrowserEmulationVersion(BrowserEmulationVersion version)
    {
        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(BrowserEmulationKey);
            if (version == BrowserEmulationVersion.Default)
            {
                key.DeleteValue(ProgramName, false);
            }
            else
            {
                key.SetValue(ProgramName, (int)version, RegistryValueKind.DWord);
            }

            return true;
        }
        catch (Exception e) when (e is UnauthorizedAccessException or System.Security.SecurityException or IOException)
        {
            return false;
        }
    }

    /// <summary>
    /// 0 when no Internet Explorer is found.
    /// </summary>
    public static int GetInternetExplorerMajorVersion()
    {
        using var key = Registry.LocalMachine.OpenSubKey(InternetExplorerKey);
        var version = key?.GetValue("svcVersion") as string ?? key?.GetValue("Version") as string;
        return int.TryParse(version?.Split('.')[0], out var major) ? major : 0;
    }
}
