/*
 * Key-based cache contract; GetItem returns a found flag together with the item.
 */
namespace Telbezo.Infrastructure.Cache
{
	public interface ICachingProvider
	{
		void AddItem<T>(string key, T value, int exp);
		(bool found, T item) GetItem<T>(string key);
		void RemoveItem(string key);
		bool Exists(string key);
	}
}
