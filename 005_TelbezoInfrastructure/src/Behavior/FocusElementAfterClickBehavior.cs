/*
 * After a button click, waits 150 ms and then gives keyboard focus to FocusElement. If
 * FocusElement is unset, focus goes to the element that most recently set the attached
 * RaiseHandForFocusAfterClick to true, but only if that was at most 200 ms before focus is set.
 * The last hand and its time are static, so every instance shares them.
 */
#nullable enable

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Telbezo.Infrastructure.Behavior
{
	public class FocusElementAfterClickBehavior : Behavior<ButtonBase>
	{
		public static readonly DependencyProperty RaiseHandForFocusAfterClickProperty = DependencyProperty.RegisterAttached("RaiseHandForFocusAfterClick", typeof(bool), typeof(FocusElementAfterClickBehavior), new PropertyMetadata(false, OnRaiseHandChanged));
		public static readonly DependencyProperty FocusElementProperty = DependencyProperty.Register("FocusElement", typeof(Control), typeof(FocusElementAfterClickBehavior), new UIPropertyMetadata(null));

		static FrameworkElement? _lastHand = null;
		static DateTime _lastHandDate = DateTime.MinValue;

		ButtonBase? _associatedButton;

		public static bool GetRaiseHandForFocusAfterClick(DependencyObject obj)
		{
			return (bool)obj.GetValue(RaiseHandForFocusAfterClickProperty);
		}

		public static void SetRaiseHandForFocusAfterClick(DependencyObject obj, bool value)
		{
			obj.SetValue(RaiseHandForFocusAfterClickProperty, value);
		}

		public Control? FocusElement
		{
			get => (Control?)GetValue(FocusElementProperty);
			set => SetValue(FocusElementProperty, value);
		}

		protected override void OnAttached()
		{
			_associatedButton = AssociatedObject;
			_associatedButton.Click += AssociatedButtonClick;
		}

		protected override void OnDetaching()
		{
			_associatedButton!.Click -= AssociatedButtonClick;
		}

		private void AssociatedButtonClick(object sender, RoutedEventArgs e)
		{
			// Nothing cancels this delay, so each click leads to its own SetFocus call.
			Task.Delay(150)
				.ContinueWith(
					x => {
						SetFocus();
					},
					TaskScheduler.FromCurrentSynchronizationContext()
				);
		}

		private void SetFocus()
		{
			Control? focusControl = FocusElement;
			// Example: a hand raised 60 ms after the click is 90 ms old at focus time and is used.
			// One raised 300 ms before the click is 450 ms old and is ignored. Only a Control can
			// qualify.
			if(focusControl == null && (_lastHand as Control) is {} fc) {
				if(DateTime.Now.Subtract(_lastHandDate).TotalMilliseconds <= 200) {
					focusControl = fc;
				}
			}

			var _ = Keyboard.Focus(focusControl);
			if(focusControl as TextBox is { } tb) {
				if((tb.Text?.Length ?? 0) > 0) {
					tb.CaretIndex = tb.Text.Length;
				}
			}
		}

		private static void OnRaiseHandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(d is FrameworkElement fe && (bool) e.NewValue) {
				_lastHand = fe;
				_lastHandDate = DateTime.Now;
			}
		}
	}
}
