using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider;

/// <summary>
/// Caches the names of all branches; the branch name query ignores the ids.
/// </summary>
public class BranchNameProvider(ICmdQryEngine qryEngine)
    : InformationProviderAsyncBase<string>(qryEngine, _ => new BranchNameQuery()),
        IInformationProviderAll<string, Uid>
{
    public override Task<IEnumerable<KeyValuePair<Uid, string>>> GetAll() => GetAllOnce();
}
