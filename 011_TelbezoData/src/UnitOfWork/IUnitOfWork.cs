/*
 * Groups one unit of work: the authentication context, a data object edit context, and factories
 * for client and employee subjects.
 */
using Telbezo.Common.Session;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.UnitOfWork
{
    public interface IUnitOfWork
    {
        IAuthenticationContext AuthContext { get; }
        IDataObjectEditContext DoE { get; }
        ISubjectFactory ClientFactory { get; }
        ISubjectFactory EmployeeFactory { get; }
    }
}
