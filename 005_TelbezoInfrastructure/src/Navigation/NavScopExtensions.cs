/*
 * Scope helpers used by NavUri: which scopes wildcard expansion skips, and each scope's display
 * text.
 */
namespace Telbezo.Infrastructure.Navigation;

public static class NavScopExtensions
{
    public static bool SkipAnyfy(this NavScope navScope)
    {
        // None and any are themselves not concrete scopes, and moduleCareAdmin is also left out.
        // NavUri.Anyfy never generates any of these three from a wildcard scope.
        return navScope == NavScope.none
            || navScope == NavScope.any
            || navScope == NavScope.moduleCareAdmin;
    }

    public static string GetDisplayName(this NavScope navScope)
    {
        // Used by NavUri.GetLabel for depth-1 addresses; scopes not listed get an empty label.
        return navScope switch
               {
                   NavScope.settings       => "Einstellungen",
                   NavScope.administration => "Verwaltung",
                   NavScope.care           => "Pflege",
                   NavScope.data           => "Daten",
                   NavScope.gkk            => "ÖGK",
                   NavScope.standards      => "Standards",
                   NavScope.engagements    => "Arbeitsteilung",
                   _                       => string.Empty,
               };
    }
}
