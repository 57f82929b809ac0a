using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider;

/// <summary>
/// Caches all groups; the groups query ignores the ids, so any fetch loads them all.
/// </summary>
public class GroupInfoProvider(ICmdQryEngine qryEngine)
    : InformationProviderAsyncBase<GroupInfo>(qryEngine, _ => new GroupsQuery { SubjectAttribute = SubjectAttribute.Group }),
        IInformationProviderAll<GroupInfo, Uid>
{
    public override Task<IEnumerable<KeyValuePair<Uid, GroupInfo>>> GetAll() => GetAllOnce();
}
