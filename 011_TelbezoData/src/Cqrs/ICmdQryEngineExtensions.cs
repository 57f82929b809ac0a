/*
 * Wraps engine queries so callers get unpacked values instead of result objects. A failed query
 * yields an empty array or default, and only messages starting with "AuthError" are logged, as
 * warnings. The data-object helpers build a predicate query by subject id or by id and pass it to
 * the single-value overload taking IQuery. UpdateData wraps one change in a transaction command.
 */
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;

namespace Telbezo.Data.Cqrs;

public static class ICmdQryEngineExtensions
{
    public static async Task<T[]> QueryEx<T>(this ICmdQryEngine engine, IQueryMany<T> query)
    {
        var result = await engine.QueryAsync(query);
        if (!result.IsSuccess)
        {
            // Other failures are not logged, so an empty array here looks the same as a query with
            // no matches.
            if (result.ErrorMessage.StartsWith("AuthError"))
            {
                Serilog.Log.Warning(result.ErrorMessage);
            }

            return Array.Empty<T>();
        }

        return query.UnpackMany(result);
    }

    public static async Task<T[]> QueryEx<T>(this ICmdQryEngine engine, IQuery query)
    {
        var result = await engine.QueryAsync(query);
        if (!result.IsSuccess)
        {
            if (result.ErrorMessage.StartsWith("AuthError"))
            {
                Serilog.Log.Warning(result.ErrorMessage);
            }

            return Array.Empty<T>();
        }

        return query.UnpackManyEx<T>(result);
    }

    public static async Task<T?> QueryOneEx<T>(this ICmdQryEngine engine, IQuery<T> query)
    {
        var result = await engine.QueryAsync(query);
        if (!result.IsSuccess)
        {
            if (result.ErrorMessage.StartsWith("AuthError"))
            {
                Serilog.Log.Warning(result.ErrorMessage);
            }

            // For a reference T this is null, and for a value type it is its zero value, so 0 or
            // false can also mean failure.
            return default(T);
        }

        return query.UnpackOne(result);
    }

    public static async Task<T?> QueryOneEx<T>(this ICmdQryEngine engine, IQuery query)
    {
        var result = await engine.QueryAsync(query);
        if (!result.IsSuccess)
        {
            if (result.ErrorMessage.StartsWith("AuthError"))
            {
                Serilog.Log.Warning(result.ErrorMessage);
            }

            return default(T);
        }

        return query.UnpackOneEx<T>(result);
    }

    /// <summary>
    /// Queries the one match data object asynchronous.
    /// </summary>
    /// <typeparam name="T">The type of the data object.</typeparam>
    /// <param name="engine">The engine.</param>
    /// <param name="subjectId">The subject identifier.</param>
    /// <returns>the only match data object or <c>null</c>, if such an object does not exists.</returns>
    public static async Task<T?> QueryDataOne<T>(this ICmdQryEngine engine, Uid subjectId)
        where T : IDataObject
    {
        // A null engine or id returns default instead of throwing.
        if (engine == null || subjectId == null)
        {
            return default(T);
        }

        var parameter = new DataObjectQueryPredicateParameterBuilder()
            .SetDataObjectInfo<T>()
            .SetSubjectId(subjectId)
            .Build();

        var query = new DataObjectQuery(parameter);

        // The cast selects the overload taking plain IQuery, which unpacks with UnpackOneEx for
        // the requested T.
        return await engine.QueryOneEx<T>((IQuery)query);
    }

    public static async Task<T?> QueryDataOnebyId<T>(this ICmdQryEngine engine, Uid id)
        where T : IDataObject
    {
        if (engine == null || id == null)
        {
            return default(T);
        }

        var parameter = new DataObjectQueryPredicateParameterBuilder()
            .SetDataObjectInfo<T>()
            .SetId(id)
            .Build();

        var query = new DataObjectQuery(parameter);

        // This works like QueryDataOne, but the predicate matches the object's own id instead of
        // its subject id.
        return await engine.QueryOneEx<T>((IQuery)query);
    }

    public static Task<ICmdResult> UpdateData<T>(this ICmdQryEngine engine, T data)
        where T : IDataObject
    {
        // The object is sent as the single change of a transaction, and the engine's task is
        // returned without being awaited here.
        var command = new DataObjectManipulationsTransactionCommand(
            DataObjectChangeCommand.Create(data));

        return engine.ExecuteAsync(command);
    }
}
