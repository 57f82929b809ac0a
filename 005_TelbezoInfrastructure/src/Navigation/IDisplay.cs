/*
 * One display: the object it hosts and whether it is expanded.
 */
using Telbezo.Data;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Navigation;
public interface IDisplay
{
  object Instance { get; }
  bool IsExpanded { get; }
}
