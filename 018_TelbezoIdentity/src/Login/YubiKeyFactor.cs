/*
 * Plain holders for a YubiKey factor's key and a device's version and key handle, each defaulting
 * to empty.
 */
using Telbezo.Identity.Db;

namespace Telbezo.Identity.Login
{
    public class YubiKeyFactor
    {
        public string Key { get; set; } = string.Empty;
    }
    public class DeviceKeys
    {
        public string Version { get; set; } = string.Empty;
        public string KeyHandle { get; set; } = string.Empty;
    }
}
