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
    level44_Disposed = 44,

    // The stage names callers use, on the stages above: start-up and views (creation), the login
    // screen and the checks at login, the work while logged in, leaving the session (logout) and
    // closing the program (dispose).
    StartingUp = level11_creation_prepare,
    ViewInit = level12_create,
    Navigation = level13_creation_after,
    Server = level21_login_prepare,
    SrvWpf = level21_login_prepare,
    Login = level21_login_idle,
    Context = level22_login,
    LoggedInRestricted = level23_login_after,
    LoggedIn = level24_loggedIn,
    Running = level24_loggedIn,
    Data = level24_loggedIn,
    Upload = level24_loggedIn,
    Level6 = level24_loggedIn,
    Client = level24_loggedIn,
    SubInhaber = level24_loggedIn,
    LoggedInAsUser1 = level24_loggedIn,
    Inactivity = level31_logout_prepare,
    Administration = level31_logout_prepare,
    Principal = level31_logout_prepare,
    LoggedInAsUser6 = level31_logout_prepare,
    OnLine = level32_logout,
    Closing = level41_Dispose_prepare,
    Close = level44_Disposed
}
