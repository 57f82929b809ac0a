/*
 * Keeps a private ObservableCollection copy of a source collection and exposes that copy for
 * enumeration and change notification. While not paused, each Add, Remove or Reset on the source
 * is applied to the copy at once. While paused, these changes are queued instead, and an Add and a
 * Remove of an equal item cancel out. StopPause replays the queue on the dispatcher thread
 * captured at construction, under a writer lock, then raises OnEndPause. Deactivate2 detaches from
 * the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Telbezo.Common;

namespace Telbezo.Infrastructure;

public class PausableNotifyCollectionChanged<T>
	: IEnumerable<T>, INotifyCollectionChanged, IDeactivate2
{
	public PausableNotifyCollectionChanged(ICollection<T> collection)
	{
		// Captured from the constructing thread, so StopPause always replays changes on that
		// thread.
		_dispatcher = Dispatcher.CurrentDispatcher;
		_lock = new ReaderWriterLock();

		// A null argument becomes an empty ObservableCollection, which starts with no items.
		Source = collection ?? new ObservableCollection<T>();
		if (!(Source is INotifyCollectionChanged))
		{
			this.Log().Warn($"PausableNotifyCollectionChanged:ctr {Source.GetType()} is not INotifyCollectionChanged");
		}
		if (Source is INotifyCollectionChanged)
		{
			// A weak handler means the source does not keep this wrapper alive; the name passed is
			// "CollectionChanged", the source's event.
			WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.AddHandler((INotifyCollectionChanged) Source, nameof(CollectionChanged), _sourceCollection_CollectionChanged);
		}
		_changedItems = new List<ChangedItem<T>>();
		// Listeners see only this snapshot, which is filled from the source's current items.
		_collection = new ObservableCollection<T>(Source);
		// Every change to the copy, whether live or replayed, is forwarded to CollectionChanged
		// subscribers.
		_collection.CollectionChanged += _collection_CollectionChanged;
	}

	public void Deactivate2()
	{
		if (Source != null)
		{
			if (Source is INotifyCollectionChanged)
			{
				WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.RemoveHandler((INotifyCollectionChanged) Source, nameof(CollectionChanged), _sourceCollection_CollectionChanged);
			}
			Source = null;
		}
	}

	public bool IsPaused { get; private set; }
	public ICollection<T> Source { get; private set; }

	public event EventHandler OnBeginPause
	{
		add { _onBeginPause += value; }
		remove { _onBeginPause -= value; }
	}

	public event EventHandler OnEndPause
	{
		add { _onEndPause += value; }
		remove { _onEndPause -= value; }
	}

	public event NotifyCollectionChangedEventHandler CollectionChanged
	{
		add { _collectionChangedEvent += value; }
		remove { _collectionChangedEvent -= value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		return _collection.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// No lock is taken here, and every call raises OnBeginPause, even when already paused.
	/// </summary>
	public void StartPause()
	{
		IsPaused = true;
		ReportBeginPause();
	}

	public void StopPause()
	{
		if (IsPaused)
		{
			if (_dispatcher.CheckAccess())
			{
				// A timeout of -1 waits indefinitely; the cookie lets the prior lock state be
				// restored afterwards.
				LockCookie lockCookie = _lock.UpgradeToWriterLock(-1);
				IsPaused = false;
				// IsPaused is cleared first, so replayed changes raise CollectionChanged before
				// OnEndPause fires.
				ApplyChange();
				ReportEndPause();
				_lock.DowngradeFromWriterLock(ref lockCookie);
			}
			else
			{
				// Invoke blocks until the re-entered call finishes on the dispatcher thread.
				_dispatcher.Invoke(new Action(StopPause));
			}
		}
	}

	private void ReportCollectionChanged(NotifyCollectionChangedEventArgs e)
	{
		// Subscribers receive this wrapper as sender, with the copy's event args.
		if (_collectionChangedEvent != null)
		{
			_collectionChangedEvent(this, e);
		}
	}

	private void ReportEndPause()
	{
		EventHandler onEndPause = _onEndPause;
		if (onEndPause != null)
			onEndPause(this, new EventArgs());
	}

	protected void ReportBeginPause()
	{
		EventHandler onBeginPause = _onBeginPause;
		if (onBeginPause != null)
			onBeginPause(this, new EventArgs());
	}

	private void ApplyChange()
	{
		foreach (ChangedItem<T> changedItem in _changedItems)
		{
			switch (changedItem.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// The item's current source position is preferred when the source is an IList;
					// example: the item now sits at 3, so it is inserted at 3.
					int index = -1;
					if (Source is IList)
					{
						index = (Source as IList).IndexOf(changedItem.Item);
					}
					if (index < 0)
					{
						index = changedItem.Index;
					}
					// Clamp for indices recorded against a longer list; example: recorded index 5
					// with 2 items in the copy gives an insert at 2.
					if (index > _collection.Count)
					{
						index = _collection.Count;
					}
					_collection.Insert(index, changedItem.Item);
					break;
				case NotifyCollectionChangedAction.Remove:
					// Removes the first item in the copy that is equal to the queued item.
					_collection.Remove(changedItem.Item);
					break;
				case NotifyCollectionChangedAction.Reset:
					_collection.Clear();
					break;
			}
		}
		// The queue is emptied after replay, so the next pause starts fresh.
		_changedItems.Clear();
	}

	private void _sourceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		switch (e.Action)
		{
			case NotifyCollectionChangedAction.Add:
				// Single throws if the event carries more than one item.
				T item = e.NewItems.Cast<T>().Single();
				if (IsPaused)
				{
					// If a Remove of an equal item is pending, the new Add cancels it; example:
					// remove X, then add X, leaves the queue empty.
					ChangedItem<T> changedItem = _changedItems.LastOrDefault(x => CompareHelper.Equals2(item, x.Item) && x.Action == NotifyCollectionChangedAction.Remove);
					if (changedItem != null)
					{
						_changedItems.Remove(changedItem);
					}
					else
					{
						_changedItems.Add(new ChangedItem<T>
						{
							Item = item,
							Action = e.Action,
							Index = e.NewStartingIndex
						});
					}
				}
				else
				{
					// Not paused, so the item is inserted at the source's reported index.
					_collection.Insert(e.NewStartingIndex, item);
				}
				break;
			case NotifyCollectionChangedAction.Remove:
				{
					T item2 = e.OldItems.Cast<T>().Single();
					if (IsPaused)
					{
						ChangedItem<T> changedItem2 = _changedItems.LastOrDefault(x => CompareHelper.Equals2(item2, x.Item) && x.Action == NotifyCollectionChangedAction.Add);
						if (changedItem2 != null)
						{
							_changedItems.Remove(changedItem2);
						}
						else
						{
							// Queued Removes store no index, because ApplyChange removes by
							// equality.
							_changedItems.Add(new ChangedItem<T>
							{
								Item = item2,
								Action = e.Action
							});
						}
					}
					else
					{
						_collection.Remove(item2);
					}
					break;
				}
			case NotifyCollectionChangedAction.Reset:
				if (IsPaused)
				{
					// A reset makes all earlier pending entries irrelevant; Adds queued afterwards
					// are replayed after the clear.
					_changedItems.Clear();
					_changedItems.Add(new ChangedItem<T>
					{
						Action = e.Action
					});
				}
				else
				{
					_collection.Clear();
				}
				break;
			case NotifyCollectionChangedAction.Replace:
				// Replace and Move events from the source end in an exception.
				throw new NotImplementedException("PausableNotifyCollectionChanged: Replace");
			case NotifyCollectionChangedAction.Move:
				throw new NotImplementedException("PausableNotifyCollectionChanged: Move");
		}
	}

	private void _collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		ReportCollectionChanged(e);
	}

	private event NotifyCollectionChangedEventHandler _collectionChangedEvent;

	private event EventHandler _onBeginPause;

	private event EventHandler _onEndPause;

	private readonly ObservableCollection<T> _collection;

	private readonly ICollection<ChangedItem<T>> _changedItems;

	private readonly Dispatcher _dispatcher;

	private readonly ReaderWriterLock _lock;

	/// <summary>
	/// One queued source change: the item (default for Reset), the action, and the insert index for
	/// Add.
	/// </summary>
	private class ChangedItem<U>
	{
		public U Item { get; set; }

		public NotifyCollectionChangedAction Action { get; set; }

		public int Index { get; set; }
	}
}
