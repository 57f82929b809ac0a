using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.InformationProvider;

/// <summary>
/// Maps a key (mostly a subject Uid) to one kind of information, cached by the provider.
/// Catch loads the given keys in one batch; GetSync then reads them without a query.
/// </summary>
public interface IInformationProvider<T, TKey>
{
    Task<T> GetAsync(TKey id);

    /// <summary>
    /// Providers with a cache answer from it; others wait for GetAsync.
    /// </summary>
    T GetSync(TKey id) => GetAsync(id).GetAwaiter().GetResult();

    Task Catch(IEnumerable<TKey> ids);

    void Set(TKey id, T information);

    Task<IEnumerable<KeyValuePair<TKey, T>>> GetAll();
}

/// <summary>
/// A provider whose values callers may set.
/// </summary>
public interface IInformationProviderSet<T, TKey> : IInformationProvider<T, TKey>
{
}

/// <summary>
/// A provider that knows all its keys.
/// </summary>
public interface IInformationProviderAll<T, TKey> : IInformationProvider<T, TKey>
{
    bool ContainsKey(TKey id);
}

/// <summary>
/// An info query answered by id and value pairs.
/// </summary>
public interface IInfoQuery<T> : IInfoQuery, IQueryMany<IIdWithValue<T>>
{
}

/// <summary>
/// Marks an info query that is answered for all its ids in one reply.
/// </summary>
public interface IInfoQueryFetchAll
{
}
