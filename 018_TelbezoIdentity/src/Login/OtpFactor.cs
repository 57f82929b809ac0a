/*
 * Holds a one-time-password factor's key, defaulting to empty rather than null.
 */
using Telbezo.Identity.Db;

namespace Telbezo.Identity.Login;

public class OtpFactor
{
    public string Key { get; set; } = string.Empty;
}
