/*
 * Second-level group node that is always visible and takes its children from the facade.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telbezo.Infrastructure.Navigation;

[ExcludeFromCodeCoverage]
public class NavNodeForGroup : NavNode
{
    public NavNodeForGroup(INavigationFacade facade, NavUri uri) : base(facade, uri) { }

    public bool IsVisible => true;
}
