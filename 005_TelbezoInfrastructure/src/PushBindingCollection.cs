/*
 * Holds PushBinding items and ties each newly added one to a target object.
 */
using System.Collections.Specialized;
using System.Windows;

namespace Telbezo.Infrastructure;

public class PushBindingCollection : FreezableCollection<PushBinding>
{
	public PushBindingCollection()
	{
	}

	/// <summary>
	/// Only this constructor subscribes to changes; the parameterless one leaves TargetObject null
	/// and sets nothing up.
	/// </summary>
	public PushBindingCollection(DependencyObject targetObject)
	{
		TargetObject = targetObject;

		((INotifyCollectionChanged)this).CollectionChanged += CollectionChanged;
	}

	public DependencyObject TargetObject { get; }

	/// <summary>
	/// Handles only Add events; removed items are not detached.
	/// </summary>
	private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		switch (e.Action)
		{
			case NotifyCollectionChangedAction.Add:
				{
					foreach (object item in e.NewItems)
					{
						((PushBinding)item).SetupTargetBinding(TargetObject);
					}
					break;
				}
		}
	}
}
