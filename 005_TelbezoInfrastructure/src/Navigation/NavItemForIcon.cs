/*
 * Icon-bearing navigation item that adds a settable icon value and foreground brush to the address
 * and sort key.
 */
using System.Windows.Media;

namespace Telbezo.Infrastructure.Navigation;

public class NavItemForIcon(NavUri uri, int sort) : NavItem(uri, sort)
{
    public object IconValue { get; set; }

    public Brush Foreground { get; set; }
}
