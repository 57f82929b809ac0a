using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.DataObject;

namespace Telbezo.Data.Read.Query
{
    /// <summary>
    /// Sends a DataObjectQuery for data objects named by id as a SubjectTextsQuery down the
    /// pipeline (so the subject text cache can answer it) and answers it with the data objects of
    /// those subject texts: the version valid on the query's From, the latest without one.
    /// </summary>
    public class SingleDataObjectQueryToSubjectTextQueryTransformationMiddleware : ICmdQryMiddleware
    {
        public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            if (context is not QryContext { Query: DataObjectQuery dq } q || !dq.Where.IsByIdsOnly() || dq.Select != null || dq.Distinct)
            {
                await next(context);
                return;
            }

            var stq = new SubjectTextsQuery { Where = dq.Where };
            var inner = new QryContext(stq);
            await next(inner);
            if (inner.Response is not { IsSuccess: true })
            {
                q.Response = inner.Response;
                return;
            }

            var dataObjects = stq.UnpackMany(inner.Response)
                .Select(x => x.GetReadOnlyDataObject(dq.Where.From))
                .Where(x => x != null)
                .ToList();
            q.Response = MessageContainer.Pack(dataObjects);
        }
    }
}
