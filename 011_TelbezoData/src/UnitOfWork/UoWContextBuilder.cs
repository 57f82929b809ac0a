using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.Read;

namespace Telbezo.Data.UnitOfWork
{
    /// <summary>
    /// What a unit of work reads and edits through: the middleware engine, the data object access
    /// on it, and the edit context (only when a data object cache is set).
    /// </summary>
    public sealed record UowContext(ICmdQryEngine CmdQryEngine, IDataObjectAccess DataObjectAccess, IDataObjectEditContext DataObjectEditContext);

    /// <summary>
    /// Collects the middlewares (in pipeline order) and the services of a unit of work and builds
    /// its context.
    /// </summary>
    public class UoWContextBuilder
    {
        private readonly List<ICmdQryMiddleware> _middlewares = [];
        private readonly Dictionary<Type, object> _services = [];

        private Func<IDataObjectCache, ICmdQryEngine, IDataObjectAccess, DataObjectEditContext> _editContextFactory =
            (cache, engine, access) => new DataObjectEditContext(cache, engine, access);

        public UoWContextBuilder Add(ICmdQryMiddleware middleware)
        {
            _middlewares.Add(middleware);
            return this;
        }

        public UoWContextBuilder Set<T>(T service)
        {
            _services[typeof(T)] = service;
            return this;
        }

        /// <summary>
        /// Replaces how the edit context is made (e.g. one that reports failed commits).
        /// </summary>
        public UoWContextBuilder Set(Func<IDataObjectCache, ICmdQryEngine, IDataObjectAccess, DataObjectEditContext> editContextFactory)
        {
            _editContextFactory = editContextFactory;
            return this;
        }

        public T Get<T>() => _services.TryGetValue(typeof(T), out var service) ? (T)service : default;

        public UowContext Build()
        {
            var engine = new MiddlewareCmdQryEngine(_middlewares);
            var access = new DataObjectAccess(engine);
            var cache = Get<IDataObjectCache>();
            return new UowContext(engine, access, cache == null ? null : _editContextFactory(cache, engine, access));
        }
    }
}
