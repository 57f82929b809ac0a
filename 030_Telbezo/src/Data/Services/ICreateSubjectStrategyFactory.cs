/*
 * Contract for choosing an ICreateSubjectStrategy from an optional key and a TenantType.
 */
using System.Data.Common;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.Services
{
    public interface ICreateSubjectStrategyFactory
    {
        ICreateSubjectStrategy Create(string? currentKey, TenantType tenantType);
    }
}
