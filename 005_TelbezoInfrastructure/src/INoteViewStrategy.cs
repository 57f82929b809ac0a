/*
 * Shows the notes for the given id array asynchronously.
 */
using Telbezo.Data;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure;
public interface INoteViewStrategy
{
  Task View(Uid[] ids);
}
