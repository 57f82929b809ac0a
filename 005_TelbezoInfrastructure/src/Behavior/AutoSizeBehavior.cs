/*
 * Shrinks text inside the attached element so that its rendered width fits TargetWidth. Attaching,
 * changes to TargetWidth and changes to watched item collections each restart a one-shot 150 ms
 * timer. When the timer fires, Recalc is queued on the dispatcher captured at construction, so a
 * burst of changes gives a single pass. Recalc takes the IsAutoSize elements (cached until a
 * watched collection changes) and sets each to its MaxFontSize. If the container is still too wide
 * it drops them to MinFontSize. If even that is too wide, it caps the widest elements' MaxWidth at
 * one common limit so the total fits.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;
using Timer = System.Timers.Timer;

namespace Telbezo.Infrastructure.Behavior
{
	public class AutoSizeBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// A null MaxFontSize or MinFontSize leaves that element's font size untouched at the
		/// matching step of Recalc.
		/// </summary>
		public static readonly DependencyProperty MaxFontSizeProperty = DependencyProperty.RegisterAttached("MaxFontSize", typeof(double?), typeof(AutoSizeBehavior), new PropertyMetadata(null));
		public static readonly DependencyProperty MinFontSizeProperty = DependencyProperty.RegisterAttached("MinFontSize", typeof(double?), typeof(AutoSizeBehavior), new PropertyMetadata(null));

		public static bool GetIsAutoSize(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsAutoSizeProperty);
		}

		public static void SetIsAutoSize(DependencyObject obj, bool value)
		{
			obj.SetValue(IsAutoSizeProperty, value);
		}

		/// <summary>
		/// Marks the elements that GetAutoSizeElements selects through the GetIsAutoSize filter.
		/// </summary>
		public static readonly DependencyProperty IsAutoSizeProperty = DependencyProperty.RegisterAttached("IsAutoSize", typeof(bool), typeof(AutoSizeBehavior), new PropertyMetadata(default(bool)));

		public static double? GetMinFontSize(DependencyObject obj)
		{
			return (double?)obj.GetValue(MinFontSizeProperty);
		}

		public static void SetMinFontSize(DependencyObject obj, double? value)
		{
			obj.SetValue(MinFontSizeProperty, value);
		}

		public static double? GetMaxFontSize(DependencyObject obj)
		{
			return (double?)obj.GetValue(MaxFontSizeProperty);
		}

		public static void SetMaxFontSize(DependencyObject obj, double? value)
		{
			obj.SetValue(MaxFontSizeProperty, value);
		}

		/// <summary>
		/// Collections currently subscribed to, so their handlers can be removed before the next
		/// scan subscribes again.
		/// </summary>
		private readonly List<INotifyCollectionChanged> _notifyCollectionChangeds = new List<INotifyCollectionChanged>();
		
		public AutoSizeBehavior()
		{
			// With AutoReset false the timer fires once per Start. TriggerRecalc's Stop/Start
			// restarts the 150 ms window, so only a quiet period ends in a Recalc.
			_timer = new Timer
			{
				AutoReset = false,
				Interval = 150
			};
			_timer.Elapsed += _timer_Elapsed;
			// Elapsed runs on a thread-pool thread, so Recalc is sent back to this dispatcher. The
			// behavior must therefore be constructed on the UI thread that owns the element.
			_dispatcher = Dispatcher.CurrentDispatcher;
		}

		public double TargetWidth
		{
			get => (double)GetValue(TargetWidthProperty);
			set => SetValue(TargetWidthProperty, value);
		}

		/// <summary>
		/// The default of positive infinity makes Recalc return at once until a finite width is
		/// bound.
		/// </summary>
		public static readonly DependencyProperty TargetWidthProperty = DependencyProperty.Register(nameof(TargetWidth), typeof(double), typeof(AutoSizeBehavior), new PropertyMetadata(double.PositiveInfinity, OnTargetWidthChanged));
		/// <summary>
		/// Cached auto-size elements. A null value means Recalc must scan again.
		/// </summary>
		FrameworkElement[] _autoSizeElements;

		private static void OnTargetWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var feature = d as AutoSizeBehavior;
			feature?.TriggerRecalc();
		}

		protected override void OnAttached()
		{
			TriggerRecalc();
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			_timer.Dispose();
		}
		
		private void OnActualWidthChanged(object sender, EventArgs e)
		{
			TriggerRecalc();
		}

		private void TriggerRecalc()
		{
			// Before attaching there is nothing to measure, so no timer is started.
			if (AssociatedObject == null)
				return;
			_timer.Stop();
			_timer.Start();
		}

		/// <summary>
		/// Drops all previous collection subscriptions, then subscribes to the Items of every
		/// ItemsControl that GetVisualChildren returns, so that adding or removing items clears the
		/// cache.
		/// </summary>
		private IEnumerable<FrameworkElement> GetAutoSizeElements()
		{
			foreach (var i in _notifyCollectionChangeds)
	        {
				i.CollectionChanged -= Cc_CollectionChanged;
	        }
			_notifyCollectionChangeds.Clear();
			var itemsControls = AssociatedObject.GetVisualChildren<ItemsControl>();
			
			foreach (var x in itemsControls)
			{
				if (x.Items is INotifyCollectionChanged cc)
				{
					cc.CollectionChanged += Cc_CollectionChanged;
					_notifyCollectionChangeds.Add(cc);
				}
			}
			return AssociatedObject.GetVisualChildren<FrameworkElement>(GetIsAutoSize);
		}

		private void Cc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Clearing the cache makes the next Recalc scan again, picking up containers created
			// for new items.
			_autoSizeElements = null;
			TriggerRecalc();
		}

		/// <summary>
		/// Applies each element's MaxFontSize and returns true if at least one Control, AccessText
		/// or TextBlock had one set. Other element types only get MaxWidth reset.
		/// </summary>
		bool SetAutoFontSizeToMax()
		{
			bool ret = false;
			foreach (var atq in _autoSizeElements)
			{
				atq.MaxWidth = double.PositiveInfinity;
				var currentFontSize = GetMaxFontSize(atq);
				if (currentFontSize != null)
				{
					switch (atq)
					{
						case Control control:
							control.FontSize = currentFontSize.Value;
							ret = true;
							break;
						case AccessText accessText:
							accessText.FontSize = currentFontSize.Value;
							ret = true;
							break;
						case TextBlock textBlock:
							textBlock.FontSize = currentFontSize.Value;
							ret = true;
							break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Same as SetAutoFontSizeToMax but with MinFontSize. The true result tells Recalc whether
		/// a new layout pass is needed.
		/// </summary>
		bool SetAutoFontSizeToMin()
		{
			bool ret = false;
			foreach (var atq in _autoSizeElements)
			{
				atq.MaxWidth = double.PositiveInfinity;
				var currentFontSize = GetMinFontSize(atq);
				if (currentFontSize != null)
				{
					switch (atq)
					{
						case Control control:
							control.FontSize = currentFontSize.Value;
							ret = true;
							break;
						case AccessText accessText:
							accessText.FontSize = currentFontSize.Value;
							ret = true;
							break;
						case TextBlock textBlock:
							textBlock.FontSize = currentFontSize.Value;
							ret = true;
							break;
					}
				}
			}
			return ret;
		}
		private void Recalc()
		{
			_timer.Stop();
			if (AssociatedObject == null)
				return;
			var targetWidth = TargetWidth;
			if (double.IsInfinity(targetWidth) || double.IsNaN(targetWidth))
				return;

			_autoSizeElements = _autoSizeElements ?? GetAutoSizeElements().ToArray();
			if (!_autoSizeElements.Any())
				return;
			
			foreach (var atq in _autoSizeElements)
			{
				// Removes caps from an earlier pass so the measurement below reflects natural
				// widths.
				atq.MaxWidth = double.PositiveInfinity;
			}

			SetAutoFontSizeToMax();
			// UpdateLayout measures synchronously, so ActualWidth already reflects the new font
			// sizes.
			AssociatedObject.UpdateLayout();
			var currentTotalWidth = AssociatedObject.ActualWidth;
			
			if (currentTotalWidth > targetWidth)
			{
				if (SetAutoFontSizeToMin())
				{
					AssociatedObject.UpdateLayout();
				}
				currentTotalWidth = AssociatedObject.ActualWidth;
			}
			
			// Finds a cap by stepping down through the elements' distinct widths. Example,
			// assuming the container width equals the sum of widths 100, 60 and 40, so 200, with a
			// target of 150. With take 60, delta is 40 and 200-40=160 is still over the target.
			// With take 40, delta is 60+20=80 and 120 fits. itemDelta is (80-50)/2=15, so the cap
			// is 55 and the widths become 55, 55 and 40, which sum to 150.
			if (currentTotalWidth > targetWidth)
			{
				// Only the first entry is used, as the starting width above every other width.
				var widthList = _autoSizeElements.OrderByDescending(x => (int)x.ActualWidth).ToArray();
				double take = widthList[0].ActualWidth;

				double maxWidth = 0;
				do
				{
					// The largest width strictly below the previous step, or 0 from LastOrDefault
					// when none remains.
					take = _autoSizeElements.Where(x => x.ActualWidth < take).Select(x => x.ActualWidth).OrderBy(x => x)
						.LastOrDefault();
					if (take == 0)
					{
						// No smaller width is left to step to, so the target is shared equally
						// among all elements.
						maxWidth = targetWidth / _autoSizeElements.Length;
						break;
					}
					var affectedItems = _autoSizeElements.Select(x => x.ActualWidth).Where(x => x > take).ToList();
					var delta = affectedItems.Select(x => x - take).Sum();
					if (currentTotalWidth - delta <= targetWidth)
					{
						var itemDelta = (delta - (currentTotalWidth - targetWidth)) / affectedItems.Count;
						maxWidth = take + itemDelta;
						break;
					}
				} while (true);
				var elems = _autoSizeElements.Where(x => x.ActualWidth > maxWidth);
				foreach (var atq in elems)
				{
					// MinWidth wins over the computed cap, so such an element can still overflow
					// the target.
					atq.MaxWidth = atq.MinWidth > maxWidth ? atq.MinWidth : maxWidth;
				}
				AssociatedObject.UpdateLayout();
			}
		}
		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_timer.Stop();
			// Input priority runs Recalc on the UI thread ahead of rendering work.
			_dispatcher.BeginInvoke(new Action(Recalc), DispatcherPriority.Input);
		}

		private readonly Timer _timer;
		private readonly Dispatcher _dispatcher;
	}
}
