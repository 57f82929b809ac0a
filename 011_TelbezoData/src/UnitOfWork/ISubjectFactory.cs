/*
 * Asynchronously creates a new subject as a data object.
 */
using Telbezo.Common;
using Telbezo.Data.DataObject;

namespace Telbezo.Data.UnitOfWork
{
    public interface ISubjectFactory
    {
        Task<IDataObject> CreateAsync();
    }
}
