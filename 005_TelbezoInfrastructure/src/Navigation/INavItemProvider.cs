/*
 * Supplies navigation items asynchronously for a given session level.
 */
using Telbezo.Infrastructure.Session;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Navigation;
public interface INavItemProvider
{
  Task<IEnumerable<INavItem>> GetItems(SessionLevel level);
}
