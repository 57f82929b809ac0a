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

    // The names callers use: items of the tabs (navigation pages, start page) and of the quick
    // access toolbar (actions); Item asks for both.
    Tab = tab,
    QAT = qat,
    Item = tab | qat,
    Navigation = tab,
    Navigate = tab,
    Main = tab,
    Page = tab,
    Root = tab,
    Action = qat,
}
