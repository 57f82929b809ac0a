/*
 * Caches one settings record that maps string keys to serialized protobuf messages, loading it
 * through the query engine on first use. GetSettings and SetSettings call Load only while the
 * cache is still null, so the query runs before the first read or write and the cached copy is
 * reused afterwards. A write updates the cache and then sends the whole cached map back in one
 * command.
 */
using Google.Protobuf;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Utils;

namespace Telbezo.Common
{
    public class DbSettingsProvider
    {
        #region Fields (3)

        private readonly ICmdQryEngine _cmdQueryEngine;
        private AsyncLock _asyncLock = new AsyncLock();
        /// <summary>
        /// Null until Load runs; afterwards it holds every key loaded or written through this
        /// instance.
        /// </summary>
        private GetSettingsResult? _data;
        #endregion Fields

        #region Constructors (1)

        public DbSettingsProvider(ICmdQryEngine cmdQryEngine)
        {
            _cmdQueryEngine = cmdQryEngine;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (2) 

        public async Task<T> GetSettings<T>(string key)
            where T : IMessage, new()
        {
            if (_data == null)
            {
                await Load();
            }

            // return not null object, we are using protobuf
            var result = new T();
            // A missing key, or a query that returned null, yields the empty default instance of T
            // rather than null.
            if (_data?.Values.ContainsKey(key) ?? false)
            {
                result.MergeFrom(_data.Values[key]);
            }

            return result;
        }

        public async Task SetSettings<T>(string key, T value)
            where T : IMessage, new()
        {
            if (_data == null)
            {
                await Load();
            }

            // Covers a query that returned no record, so the first write starts from an empty map.
            _data = _data ?? new GetSettingsResult();
            if (!_data.Values.ContainsKey(key))
            {
                _data.Values.Add(key, value.ToByteString());
            }
            else
            {
                _data.Values[key] = value.ToByteString();
            }

            // Same order just like in servers' command handler to avoid alphabetical sorted values in db
            var cmd = new SetSettingsCommand();
            // The command carries every cached entry, not only the changed key, ordered by key.
            foreach (var kv in _data.Values.OrderBy(x => x.Key))
            {
                cmd.Values.Add(kv.Key, kv.Value);
            }

            await _cmdQueryEngine.ExecuteAsync(cmd);
        }

        // Private Methods (1) 

        private async Task Load()
        {
            using (await _asyncLock.LockAsync())
            {
                var q = new GetSettingsQuery();
                _data = await _cmdQueryEngine.QueryOneEx(q);
            }
        }

        #endregion Methods
    }
}
