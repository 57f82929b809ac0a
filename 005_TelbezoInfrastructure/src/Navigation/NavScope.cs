using System;

namespace Telbezo.Infrastructure.Navigation;

/// <summary>
/// Flags enum: any is -1, so every bit is set and it matches all scopes.
/// </summary>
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
    /// Covers every scope except care; a new scope must be added here by hand.
    /// </summary>
    moduleCareAdmin = engagements | standards | gkk | data | administration | settings
}
