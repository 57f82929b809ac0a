using System.Collections;
using System.Collections.Specialized;
using Caliburn.Micro;

namespace Telbezo.Infrastructure.Navigation;

/// <summary>
/// Activates the screens added to a collection and closes the ones removed from it, following
/// its change notifications; Deactivate2 stops following.
/// </summary>
public class ActivationDeactivationStrategyForCollection : IDeactivate2
{
    readonly INotifyCollectionChanged _collection;

    public ActivationDeactivationStrategyForCollection(INotifyCollectionChanged collection)
    {
        _collection = collection;
        _collection.CollectionChanged += Collection_CollectionChanged;
    }

    public void Deactivate2() => _collection.CollectionChanged -= Collection_CollectionChanged;

    async void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (var item in e.OldItems ?? Array.Empty<object>())
        {
            DeactivationHelper.Instance.Deactivate(item);
        }

        foreach (var item in (IEnumerable)e.NewItems ?? Array.Empty<object>())
        {
            await ScreenExtensions.TryActivateAsync(item);
        }
    }
}
