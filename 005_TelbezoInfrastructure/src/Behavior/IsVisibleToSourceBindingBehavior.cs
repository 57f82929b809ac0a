/*
 * Copies the attached element's IsVisible into IsVisibleToSource on attach and on every
 * IsVisibleChanged, and writes false on detach. The property has no two-way default, so a binding
 * must be declared TwoWay or OneWayToSource to carry the value to its source.
 */
#nullable enable

using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Telbezo.Infrastructure.Behavior
{
	public class IsVisibleToSourceBindingBehavior : Behavior<FrameworkElement>
	{
		public static readonly DependencyProperty IsVisibleToSourceProperty = DependencyProperty.Register(nameof(IsVisibleToSource), typeof(bool), typeof(IsVisibleToSourceBindingBehavior), new PropertyMetadata(false));

		public bool IsVisibleToSource
		{
			get => (bool) GetValue(IsVisibleToSourceProperty);
			set => SetValue(IsVisibleToSourceProperty, value);
		}

		protected override void OnAttached()
		{
			AssociatedObject.IsVisibleChanged += AssociatedObject_IsHitTestVisibleChanged;
			SetValue(IsVisibleToSourceProperty, AssociatedObject.IsVisible);
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			AssociatedObject.IsVisibleChanged -= AssociatedObject_IsHitTestVisibleChanged;
			// Detaching reports the element as not visible, so the source does not keep a stale
			// true.
			SetValue(IsVisibleToSourceProperty, false);
			base.OnDetaching();
		}

		void AssociatedObject_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			SetValue(IsVisibleToSourceProperty, AssociatedObject.IsVisible);
		}
	}
}
