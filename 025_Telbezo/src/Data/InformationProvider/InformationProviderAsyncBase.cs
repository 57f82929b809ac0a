using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.InformationProvider;

/// <summary>
/// Cache of values by subject id, filled through the query engine: the query factory turns the
/// missing ids into one query, the unpacker turns its reply into id and value pairs.
/// </summary>
public abstract class InformationProviderAsyncBase<T> : IInformationProvider<T, Uid>
{
    private readonly ConcurrentDictionary<Uid, T> _cache = new();
    private readonly ICmdQryEngine _qryEngine;
    private readonly Func<IEnumerable<Uid>, IQuery> _queryFactory;
    private readonly Func<MessageContainer, IEnumerable<KeyValuePair<Uid, T>>> _unpack;

    protected InformationProviderAsyncBase(ICmdQryEngine qryEngine, Func<IEnumerable<Uid>, IQuery> queryFactory,
        Func<MessageContainer, IEnumerable<KeyValuePair<Uid, T>>> unpack = null)
    {
        _qryEngine = qryEngine;
        _queryFactory = queryFactory;
        _unpack = unpack ?? (c => c?.UnpackMany<IIdWithValue<T>>().Select(x => new KeyValuePair<Uid, T>(x.Id, x.Value)));
    }

    public async Task<T> GetAsync(Uid id)
    {
        if (id is null) return GetDefault();
        if (!_cache.ContainsKey(id)) await Catch([id]).ConfigureAwait(false);
        return GetSync(id);
    }

    /// <summary>
    /// Reads the cache only; an id not caught gives the default.
    /// </summary>
    public T GetSync(Uid id) => id is not null && _cache.TryGetValue(id, out var value) ? value : GetDefault();

    /// <summary>
    /// Fetches the ids not cached yet in one query.
    /// </summary>
    public async Task Catch(IEnumerable<Uid> ids)
    {
        var missing = ids?.Where(x => x is not null && !_cache.ContainsKey(x)).Distinct().ToArray() ?? [];
        if (missing.Length == 0) return;
        foreach (var entry in await Fetch(missing).ConfigureAwait(false) ?? [])
        {
            if (entry.Key is not null) _cache[entry.Key] = entry.Value;
        }
    }

    public void Set(Uid id, T information)
    {
        if (id is not null) _cache[id] = information;
    }

    public virtual Task<IEnumerable<KeyValuePair<Uid, T>>> GetAll() => Task.FromResult(GetAllCurrentEntries());

    public bool ContainsKey(Uid id) => id is not null && _cache.ContainsKey(id);

    public void Reset() => _cache.Clear();

    /// <summary>
    /// Drops the cached value of one id and loads it again.
    /// </summary>
    public Task RemoveAndCatch(Uid id)
    {
        if (id is null) return Task.CompletedTask;
        _cache.TryRemove(id, out _);
        return Catch([id]);
    }

    protected IEnumerable<KeyValuePair<Uid, T>> GetAllCurrentEntries() => _cache.ToArray();

    /// <summary>
    /// For queries that ignore the ids: loads every entry once, while the cache is empty.
    /// </summary>
    protected async Task<IEnumerable<KeyValuePair<Uid, T>>> GetAllOnce()
    {
        if (_cache.IsEmpty)
        {
            foreach (var entry in await Fetch([]).ConfigureAwait(false) ?? []) Set(entry.Key, entry.Value);
        }
        return GetAllCurrentEntries();
    }

    protected virtual async Task<IEnumerable<KeyValuePair<Uid, T>>> Fetch(IEnumerable<Uid> ids)
    {
        var result = await _qryEngine.QueryAsync(_queryFactory(ids)).ConfigureAwait(false);
        return _unpack(result as MessageContainer) ?? [];
    }

    protected virtual T GetDefault() => default;
}
