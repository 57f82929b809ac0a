/*
 * Keeps values in a private in-process MemoryCache under string keys. Each entry expires exp
 * milliseconds after it was added, and Dispose ends the cache.
 */
using Microsoft.Extensions.Caching.Memory;

namespace Telbezo.Infrastructure.Cache
{
    /// <summary>
    /// ICachingProvider over an in-process memory cache; exp is the lifetime in milliseconds.
    /// </summary>
    public class MemoryCachingProvider : ICachingProvider, IDisposable
    {
        private readonly MemoryCache _cache = new(new MemoryCacheOptions());

        public void AddItem<T>(string key, T value, int exp) =>
            _cache.Set(key, value, TimeSpan.FromMilliseconds(exp));

        /// <summary>
        /// A hit holding a value that is not a T counts as not found.
        /// </summary>
        public (bool found, T item) GetItem<T>(string key) =>
            _cache.TryGetValue(key, out var v) && v is T t ? (true, t) : (false, default!);

        public void RemoveItem(string key) => _cache.Remove(key);

        /// <summary>
        /// Unlike GetItem, this is true whatever the stored value's type.
        /// </summary>
        public bool Exists(string key) => _cache.TryGetValue(key, out _);

        public void Dispose() => _cache.Dispose();
    }
}
