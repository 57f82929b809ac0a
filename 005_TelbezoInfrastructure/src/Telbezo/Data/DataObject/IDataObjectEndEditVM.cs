/*
 * Ends editing asynchronously against the given unit of work.
 */
using Telbezo.Data.UnitOfWork;
//--------------------------------------------------------------------------
namespace Telbezo.Data.DataObject;
public interface IDataObjectEndEditVM
{
  Task EndEdit(IUnitOfWork uow);
}
