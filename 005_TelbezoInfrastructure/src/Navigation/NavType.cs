using System;

namespace Telbezo.Infrastructure.Navigation;

/// <summary>
/// Flags enum where any is ~0, all bits set, so it matches every type.
/// </summary>
[Flags]
public enum NavType
{
    any = ~0,
    none = 0,
    tab = 0x1,
    qat = 0x2,
}
