//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Navigation;
/// <summary>
/// A navigation entry with a target NavUri and an integer sort position.
/// </summary>
public interface INavItem
{
  NavUri Uri { get; }
  Int32 Sort { get; }
}
