namespace Telbezo.Infrastructure.Session;

/// <summary>
/// Values are ordered so stages can be compared numerically; level0 is int.MinValue, below every
/// stage.
/// </summary>
public enum SessionLevel
{
    level0 = int.MinValue,

    level11_creation_prepare = 11,
    level12_create = 12,
    level13_creation_after = 13,
    level14_created = 14,

    level21_login_prepare = 21,
    /// <summary>
    /// Names and values are off by one here: login_idle is 22, login is 23, loggedIn is 25.
    /// </summary>
    level21_login_idle = 22,
    level22_login = 23,
    level23_login_after = 24,
    level24_loggedIn = 25,

    level31_logout_prepare = 31,
    level32_logout = 32,
    level33_logout_after = 33,
    level34_loggedOut = 34,

    level41_Dispose_prepare = 41,
    level42_Dispose = 42,
    level43_Dispose_after = 43,
    level44_Disposed = 44
}
