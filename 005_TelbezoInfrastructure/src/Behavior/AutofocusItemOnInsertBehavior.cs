/*
 * Moves keyboard focus from the container of an item newly added to the ItemsControl to the next
 * focusable element. The move is queued at ApplicationIdle so the container is in place first.
 * With Delayed (the default), additions within 500 ms of attaching are ignored, so the initial
 * population does not take focus. Delayed is read only in OnAttached, so it must be set before
 * attaching. When it is false, _active stays at DateTime.MinValue and every addition qualifies.
 */
using System.Collections.Specialized;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Telbezo.Infrastructure.Behavior
{
	public class AutofocusItemOnInsertBehavior : Behavior<ItemsControl>
	{
		private DateTime _active;

		public bool Delayed { get; set; } = true;

		protected override void OnAttached()
		{
			if (AssociatedObject.Items is INotifyCollectionChanged cc)
			{
				cc.CollectionChanged += Cc_CollectionChanged;
			}
			if (Delayed)
				_active = DateTime.Now.AddMilliseconds(500);
		}

		private void Cc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add && DateTime.Now > _active)
			{
				// Only the first of the added items is used. Containers that are not
				// ContentPresenters, including ones not yet generated, are skipped.
				var newElement = e.NewItems[0];
				if (AssociatedObject.ItemContainerGenerator.ContainerFromItem(newElement) is ContentPresenter contentPresenter)
				{
					Action focusAction = () => contentPresenter.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					Dispatcher.BeginInvoke(focusAction, DispatcherPriority.ApplicationIdle);
				}
			}
		}

		protected override void OnDetaching()
		{
			if (AssociatedObject.Items is INotifyCollectionChanged cc)
			{
				cc.CollectionChanged -= Cc_CollectionChanged;
			}
		}
	}
}
