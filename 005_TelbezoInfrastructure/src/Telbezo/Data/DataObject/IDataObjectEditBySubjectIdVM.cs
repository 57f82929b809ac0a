/*
 * Starts editing the data objects found for a subject id within the given unit of work, and
 * returns them.
 */
using Telbezo.Data.UnitOfWork;
//--------------------------------------------------------------------------
namespace Telbezo.Data.DataObject;
public interface IDataObjectEditBySubjectIdVM
{
  Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId);
}
