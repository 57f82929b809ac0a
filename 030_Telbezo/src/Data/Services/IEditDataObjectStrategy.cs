/*
 * Contract for an async edit of a subject's DataObjectInfo within a unit of work, returning a
 * success flag.
 */
using System.Threading.Tasks;
using Telbezo.Data.UnitOfWork;
using Telbezo.Utils;

namespace Telbezo.Data.Services
{
    public interface IEditDataObjectStrategy
    {
        Task<bool> Edit(IUnitOfWork uow, Uid subjectId, DataObjectInfo info);
    }
}
