namespace Telbezo.Data.InformationProvider;

/// <summary>
/// A provider that answers several keys with one lookup.
/// </summary>
public interface IInformationProvider2<T, TKey>
{
    Task<IEnumerable<KeyValuePair<TKey, T>>> GetAsync(IEnumerable<TKey> ids);
}
