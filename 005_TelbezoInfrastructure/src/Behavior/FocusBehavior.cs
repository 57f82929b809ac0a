/*
 * Moves keyboard focus to the attached element after a 150 ms delay and reports focus back through
 * IsFocused. A request comes from IsFocused turning true, from the element becoming Visible, or
 * from Loaded when HasInitialFocus or IsFocused is set. Each request cancels the pending one
 * through one static token source, so across all instances only the latest request within the
 * delay goes through. GotFocus and LostFocus write IsKeyboardFocusWithin into IsFocused, and its
 * two-way default carries that to the bound source.
 */
#nullable enable

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Telbezo.Infrastructure.Behavior
{
	public class FocusBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Only a change to true schedules focus, and setting false does not remove focus. The
		/// two-way default lets the source both ask for focus and see focus changes.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register(nameof(IsFocused), typeof(bool), typeof(FocusBehavior), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsFocusedChanged));

		public static readonly DependencyProperty HasInitialFocusProperty = DependencyProperty.Register(nameof(HasInitialFocus), typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false, null!));

		const int _delay = 150;

		/// <summary>
		/// Static, so every FocusBehavior shares it, and a new request in one instance cancels a
		/// pending focus in another.
		/// </summary>
		static CancellationTokenSource? currentDelayCancellationToken;

		public bool IsFocused
		{
			get => (bool)GetValue(IsFocusedProperty);
			set => SetValue(IsFocusedProperty, value);
		}

		public bool HasInitialFocus
		{
			get => (bool)GetValue(HasInitialFocusProperty);
			set => SetValue(HasInitialFocusProperty, value);
		}

		/// <summary>
		/// Kept so OnDetaching can remove the same delegate instance that was added to the
		/// Visibility descriptor.
		/// </summary>
		System.EventHandler? visibilityChangedHandler;

		protected override void OnAttached()
		{
			AssociatedObject.GotFocus += AssociatedObject_GotFocus;
			AssociatedObject.LostFocus += AssociatedObject_LostFocus;
			// Runs on every Visibility change, whatever IsFocused and HasInitialFocus are, so
			// becoming Visible schedules focus.
			visibilityChangedHandler = (s, e) => {
				if(AssociatedObject.Visibility == Visibility.Visible) TriggerFocus();
			};
			DependencyPropertyDescriptor.FromProperty(UIElement.VisibilityProperty, typeof(UIElement)).AddValueChanged(AssociatedObject, visibilityChangedHandler);
			AssociatedObject.Loaded += AssociatedObject_Loaded;
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
			AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
			if(visibilityChangedHandler != null) {
				DependencyPropertyDescriptor.FromProperty(UIElement.VisibilityProperty, typeof(UIElement)).RemoveValueChanged(AssociatedObject, visibilityChangedHandler);
				visibilityChangedHandler = null;
			}
			AssociatedObject.Loaded -= AssociatedObject_Loaded;
			base.OnDetaching();
		}

		void TriggerFocus()
		{
			currentDelayCancellationToken?.Cancel();
			currentDelayCancellationToken?.Dispose();
			currentDelayCancellationToken = new CancellationTokenSource();
			// The continuation runs on the synchronization context captured here, which is the UI
			// thread when this is called from UI events, and it skips SetFocus when the delay was
			// cancelled.
			System.Threading.Tasks.Task.Delay(_delay, currentDelayCancellationToken.Token)
				.ContinueWith(x => {
					if(!x.IsCanceled && !x.IsFaulted) {
						SetFocus();
					}
				}, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
			if (HasInitialFocus || IsFocused) TriggerFocus();
		}

		void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
		{
			// Setting true here re-enters OnIsFocusedChanged. Its delayed SetFocus then does
			// nothing, because focus is already within the element.
			IsFocused = AssociatedObject.IsKeyboardFocusWithin;
		}

		void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = AssociatedObject.IsKeyboardFocusWithin;
		}

		static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if ((bool) e.NewValue)
			{
				currentDelayCancellationToken?.Cancel();
				currentDelayCancellationToken?.Dispose();
				currentDelayCancellationToken = new CancellationTokenSource();
				System.Threading.Tasks.Task.Delay(_delay, currentDelayCancellationToken.Token)
					.ContinueWith(x => {
						if(!x.IsCanceled && !x.IsFaulted) {
							((FocusBehavior) d).SetFocus();
						}
					}, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		void SetFocus()
		{
			SetFocus(AssociatedObject);
		}

		public static void SetFocus(FrameworkElement o)
		{
			if(o.Visibility == Visibility.Visible && !o.IsKeyboardFocusWithin) {
				// An element that is not focusable, such as a panel, is made focusable just long
				// enough to take focus and pass it on with MoveFocus Next. Its Focusable is then
				// set back to false.
				if(!o.Focusable) {
					o.Focusable = true;
					o.Focus();
					Keyboard.Focus(o);
					o.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					o.Focusable = false;
				} else {
					o.Focus();
					Keyboard.Focus(o);
					if(o is TextBox textBox) {
						textBox.CaretIndex = textBox.Text?.Length ?? 0;
					} else if(o is ComboBox cb) {
						// An editable ComboBox forwards focus to its PART_EditableTextBox template
						// part, with the caret at the end as for a plain TextBox.
						if(cb.Template.FindName("PART_EditableTextBox", cb) is TextBox textBoxInCb) {
							textBoxInCb.Focus();
							Keyboard.Focus(textBoxInCb);
							textBoxInCb.CaretIndex = textBoxInCb.Text?.Length ?? 0;
						}
					}
				}
			}
		}
	}
}
