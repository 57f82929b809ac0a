namespace Telbezo.Common.Session;

/// <summary>
/// What a user may do. The policies grant the base flags (Login to Admin); the other names are
/// what screens, reports and editors ask for, each standing for the base flags it needs. The low
/// 36 bits are the permissions granted within a tenant (Mandant); ALL holds every one of them.
/// </summary>
[Flags]
public enum Permissions : long
{
    None = 0,
    Login = 1L << 0,
    Care = 1L << 1,
    Doc = 1L << 2,
    Org = 1L << 3,
    Coordination = 1L << 4,
    Delegation = 1L << 5,
    Admin = 1L << 6,
    ALL = (1L << 36) - 1,
    All = ALL,

    CanLogout = Login,
    Read = Login,
    ViewCare = Care,
    SeeCare = Care,
    Month = Care,
    Intervention = Care,
    PlanCare = Care,
    CarePlanEdit = Care,
    SignCare = Care | Doc,
    Write = Doc,
    E = Doc,
    Client = Org,
    ReadClients = Org,
    LoadStammdata = Org,
    ReadServices = Org,
    ModifySubject = Org,
    MirgliedsnummerField = Org,
    SeeVmgr = Coordination,
    CreateDelegation = Delegation,
    ChangeEmployees = Admin,
    ChangeServices = Admin,
    UserAdmin = Admin,
}
