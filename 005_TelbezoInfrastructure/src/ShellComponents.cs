/*
 * String constants naming shell components: navigation tabs, quick access, scope, decoration,
 * display, and the left and top current areas.
 */
namespace Telbezo.Infrastructure;
public static class ShellComponents
{
  public const string NavigationTabs = "NavigationTabs";
  public const string NavigationQat = "NavigationQat";
  public const string NavigationScope = "NavigationScope";
  public const string Decoration = "Decoration";
  public const string Display = "Display";
  public const string CurrentLeft = "CurrentLeft";
  public const string CurrentTop = "CurrentTop";
}
