/*
 * Deactivates a given object asynchronously; the module binds CaliburnDeactivationStrategy here.
 */
namespace Telbezo.Infrastructure;
public interface IDeactivationStrategy
{
  Task Deactivate(Object instance);
}
