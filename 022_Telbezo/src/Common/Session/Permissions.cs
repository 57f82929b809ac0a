namespace Telbezo.Common.Session;

/// <summary>
/// What a principal may do, as flags; the policy grants them from the principal's claims.
/// </summary>
[Flags]
public enum Permissions : long
{
    None = 0,
    Login = 1 << 0,
    Care = 1 << 1,
    Doc = 1 << 2,
    Org = 1 << 3,
    Coordination = 1 << 4,
    Delegation = 1 << 5,
    Admin = 1 << 6,
    SeeCare = 1 << 7,
    CarePlanEdit = 1 << 8,
    MirgliedsnummerField = 1 << 9,
    ALL = Login | Care | Doc | Org | Coordination | Delegation | Admin,
}
