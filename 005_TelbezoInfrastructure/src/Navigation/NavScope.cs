/*
 * Bit-flag navigation scopes. Each base scope takes one bit, any sets all bits and none clears
 * them, so scopes combine and test with bitwise operators.
 */
using System;

namespace Telbezo.Infrastructure.Navigation;

[Flags]
public enum NavScope
{
    none = 0,
    any = -1,
    settings       = 1 << 0,
    administration = 1 << 1,
    care           = 1 << 2,
    data           = 1 << 3,
    gkk            = 1 << 4,
    standards      = 1 << 5,
    engagements    = 1 << 6,

    /// <summary>
    /// Every base scope except care: 1 + 2 + 8 + 16 + 32 + 64 = 123.
    /// </summary>
    moduleCareAdmin = engagements | standards | gkk | data | administration | settings,

    // The names callers use, each on the scope (tab) its pages belong to.
    None = none,
    Undefined = none,
    QuickAccess = none,
    Full = any,
    Start = any,
    Item = settings,
    General = settings,
    Clients = administration,
    GroupEmployee = administration,
    Main = care,
    Personal = care,
    GroupCare = care,
    GroupClient = care,
    Masterdata = data,
    Admin = gkk,
    GroupPlanning = standards,
    GroupCareAdmin = engagements,
    Work = engagements,
}
