/*
 * Base for navigation items: a fixed address plus a sort key.
 */
namespace Telbezo.Infrastructure.Navigation;

public abstract class NavItem(NavUri uri, int sort = 0) : INavItem
{
    public NavUri Uri { get; } = uri;

    /// <summary>
    /// Used by the facade to order items ascending, lower first.
    /// </summary>
    public int Sort { get; } = sort;
}
