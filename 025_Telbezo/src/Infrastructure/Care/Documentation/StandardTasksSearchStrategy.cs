/*
 * Sends a keyword query for standard tasks through the injected query engine and returns the
 * matching id-and-text pairs; each Search call issues one new query.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;

namespace Telbezo.Infrastructure.Care.Documentation;

public class StandardTasksSearchStrategy
{
    readonly ICmdQryEngine _qryEngine;

    public StandardTasksSearchStrategy(ICmdQryEngine qryEngine)
    {
        this._qryEngine = qryEngine;
    }

    public async Task<IEnumerable<IdWithText>> Search(string text)
    {
        var query = new FindStandardTasksForKeywordQuery(text);
        return await _qryEngine.QueryEx(query);
    }
}
