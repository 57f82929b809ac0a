/*
 * Creates a note view model object for the given id.
 */
using Telbezo.Data;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure;
public interface INoteViewModelFactory
{
  Object Create(Uid id);
}
