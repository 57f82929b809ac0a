/*
 * Runs a query on an IServerEngine and unpacks the reply into typed results. Each method
 * null-checks the engine and query, awaits QueryAsync, then passes the reply message back to the
 * same query object to decode. Typed queries use their own unpack methods, while untyped IQuery
 * relies on the Ex variants with a caller-chosen T.
 */
using System;
using System.Threading.Tasks;

namespace Telbezo.Data.Cqrs
{
    public static class IQryServerEngineExtensions
    {
        public async static Task<T[]> QueryManyEx<T>(this IServerEngine engine, IQueryMany<T> query)
        {
            // Since the method is async, these exceptions reach the caller through the returned
            // task rather than at the call itself.
            if (engine == null) { throw new NullReferenceException("Engine must not be null!"); }
            if (query == null) { throw new NullReferenceException("Query must not be null!"); }
            var q = query;
            var msg = await engine.QueryAsync(query);

            return q.UnpackMany(msg);
        }

        /// <summary>
        /// For untyped IQuery, the caller picks T and UnpackManyEx&lt;T&gt; does the conversion.
        /// </summary>
        public async static Task<T[]> QueryManyEx<T>(this IServerEngine engine, IQuery query)
        {
            if (engine == null) { throw new NullReferenceException("Engine must not be null!"); }
            if (query == null) { throw new NullReferenceException("Query must not be null!"); }
            var q = query;
            var msg = await engine.QueryAsync(query);

            return q.UnpackManyEx<T>(msg);
        }

        public async static Task<T> QueryOneEx<T>(this IServerEngine engine, IQuery<T> query)
        {
            if (engine == null) { throw new NullReferenceException("Engine must not be null!"); }
            if (query == null) { throw new NullReferenceException("Query must not be null!"); }
            var q = query;
            var msg = await engine.QueryAsync(query);

            // Decodes the reply into a single T rather than an array.
            return q.UnpackOne(msg);
        }

        public async static Task<T> QueryOneEx<T>(this IServerEngine engine, IQuery query)
        {
            if (engine == null) { throw new NullReferenceException("Engine must not be null!"); }
            if (query == null) { throw new NullReferenceException("Query must not be null!"); }
            var q = query;
            var msg = await engine.QueryAsync(query);

            return q.UnpackOneEx<T>(msg);
        }
    }
}
