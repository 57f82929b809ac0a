/*
 * Holds parsed details of a client's platform and user agent, with helpers that test for Android 7
 * or earlier and for a known host.
 */
namespace Telbezo.Server.Services;

public class ClientInfo
{
    public string OS { get; set; }
    public string OS_Major { get; set; }
    public string Device { get; set; }
    public string Host { get; set; }
    public string UserAgentFamily { get; set; }
}

public static class ClientInfoExtensions
{
    public static bool IsEarlyAndroid(this ClientInfo clientInfo)
    {
        // OS must equal Android exactly and OS_Major must parse as a whole number. So "7" gives
        // true, "8" false, "7.1" false, and a null client false.
        if (clientInfo is not { OS: "Android" } || !int.TryParse(clientInfo.OS_Major, out var osMajor))
        {
            return false;
        }

        return osMajor <= 7;
    }

    public static bool CanLogin(this ClientInfo clientInfo)
    {
        // Only whether Host is set decides the result; a null client info also gives false.
        if (clientInfo?.Host == null)
        {
            return false;
        }

        return true;
    }
}
