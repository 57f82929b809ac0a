using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;

namespace Telbezo.Data.Read.Cache
{
    /// <summary>
    /// After a data object transaction went through, drops the subject texts it changed or deleted
    /// from the cache.
    /// </summary>
    public class RemoveFromCacheCommandMiddleware(ISubjectTextCache cache) : ICmdQryMiddleware
    {
        public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            await next(context);
            if (context is CmdContext { Cmd: DataObjectManipulationsTransactionCommand cmd, IsSuccess: true })
            {
                foreach (var m in cmd.Manipulations)
                {
                    var id = m.MCase == DataObjectManipulationCommand.MOneofCase.Delete ? m.Delete.Id : DataObjectIds.GetId(m.Change?.Value);
                    if (id != null) cache.Remove(id);
                }
            }
        }
    }
}
