/*
 * Assembles a command/query middleware chain around a base engine and a subject-text cache, builds
 * it once to expose DoA and CmdQryEngine, and keeps a factory for the unit of work. GetUoW creates
 * that unit of work lazily on its first call and returns the same instance afterwards. Creating it
 * first stores a new data-object cache on the shared builder.
 */
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.Query;
using Telbezo.Data.Read;
using Telbezo.Data.Read.Cache;
using Telbezo.Data.Read.Query;
using Telbezo.Infrastructure.Cache;

namespace Telbezo.Data.UnitOfWork
{
    public class TelbezoUoWManager : IUnitOfWorkManager
    {
        public TelbezoUoWManager(
            ISubjectTextCache subjectTextCache,
            IAuthenticationContext authenticationContext,
            ICachingProvider cachingProvider,
            ICmdQryEngine baseEngine, 
            ISystemClock systemClock,
            UoWContextBuilder contextBuilder
            )
        {
            // Middleware is added in this order, after any middleware the caller already placed on
            // contextBuilder; the engine middleware wrapping baseEngine is added last.
            var builder = contextBuilder
                .Set(subjectTextCache)
                .Add(new QueryByIdFromCacheMiddleware(subjectTextCache))
                .Add(new RemoveFromCacheCommandMiddleware(subjectTextCache))
                .Add(new SingleDataObjectQueryToSubjectTextQueryTransformationMiddleware())
                .Add(new SubjectTextsOfUniqueDataObjectQueryFromCacheMiddleware(subjectTextCache))
                .Add(new JournalEntryQueryFromCacheMiddleware(subjectTextCache));

            // A null cachingProvider simply leaves the caching middleware out of the chain.
            if(cachingProvider is { })
                builder = builder.Add(new CmdQryCachingMiddleware(cachingProvider, int.MaxValue));

            builder = builder
                .Add(new CmdQrySubjectTextCacheMiddleware(subjectTextCache, authenticationContext, systemClock))
                .Add(new CmdQryEngineMiddleware(baseEngine));


            var context = builder.Build();
            DoA = context.DataObjectAccess;
            CmdQryEngine = context.CmdQryEngine;

            // The factory closes over the same builder, so the data-object cache it sets is stored
            // on that shared builder; GetUoW runs it at most once per manager.
            _factory = () => 
            {
                builder.Set<IDataObjectCache>(new DataObjectCache(subjectTextCache, systemClock));
                return new TelbezoUoW(builder, authenticationContext);
            };
        }

        readonly Func<IUnitOfWork> _factory;
        IUnitOfWork _uow;
        readonly object _lock = new object();

        public IUnitOfWork GetUoW()
        {
            // Double-checked creation: the outer test skips the lock once a unit of work exists,
            // and the inner test stops a second thread that passed the outer test from creating
            // another one.
            if (_uow == null)
            {
                lock (_lock)
                {
                    if (_uow == null)
                        _uow = _factory();
                }
            }

            return _uow;
        }

        protected bool IsCreated => _uow != null;

        public IDataObjectAccess DoA { get; }

        public ICmdQryEngine CmdQryEngine { get; }
    }
}
