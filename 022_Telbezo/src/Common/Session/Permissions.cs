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

    // The names screens, reports and editors ask for, each on the flags it needs.
    All = ALL,
    CanLogout = Login,
    Read = Login,
    ViewCare = Care,
    Month = Care,
    Intervention = Care,
    PlanCare = Care,
    SignCare = Care | Doc,
    Write = Doc,
    E = Doc,
    Client = Org,
    ReadClients = Org,
    LoadStammdata = Org,
    ReadServices = Org,
    ModifySubject = Org,
    SeeVmgr = Coordination,
    CreateDelegation = Delegation,
    ChangeEmployees = Admin,
    ChangeServices = Admin,
    UserAdmin = Admin,
}
