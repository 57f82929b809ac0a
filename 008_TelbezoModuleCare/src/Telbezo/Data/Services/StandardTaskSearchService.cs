using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Standards;

namespace Telbezo.Data.Services;

/// <summary>
/// Finds the standard task of a keyword (the query's answer is cached by its cache key); null
/// when the catalogue holds none.
/// </summary>
public class StandardTaskSearchService(ICmdQryEngine cmdQryEngine) : IStandardTaskSearchService
{
    public async Task<StdTask> FindSingle(string keyword) =>
        string.IsNullOrEmpty(keyword) ? null : (await cmdQryEngine.QueryEx(new FindStdTaskByKeyword(keyword))).FirstOrDefault();
}
