/*
 * Starts editing the data object with the given id within a unit of work.
 */
using Telbezo.Data.UnitOfWork;
//--------------------------------------------------------------------------
namespace Telbezo.Data.DataObject;
public interface IDataObjectEditByIdVM
{
  Task<IDataObject> StartEditById(IUnitOfWork uow, Uid id);
}
